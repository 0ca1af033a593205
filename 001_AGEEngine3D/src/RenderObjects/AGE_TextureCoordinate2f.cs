/*
 * Holds a texture coordinate pair and returns it as a two-element float array, which is cached
 * after it is first built.
 */
namespace AGE_Engine3D.RenderObjects
{
    public struct AGE_TextureCoordinate2f
    {
        private float u;
        private float v;
        private float[] Vuv;

        public AGE_TextureCoordinate2f(float Tu, float Tv)
        {
            u = Tu;
            v = Tv;
            Vuv = new float[2];
            Vuv[0] = u;
            Vuv[1] = v;
        }
        public float[] ToArray2f()
        {
            // Only a default value reaches this, since the constructor fills the array; struct
            // copies then share the same array.
            if (Vuv == null)
            {
                Vuv = new float[2];
                Vuv[0] = u;
                Vuv[1] = v;
            }
            return Vuv;
        }
    }
}
