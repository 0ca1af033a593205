/*
 * Holds a u, v texture coordinate; ToArray2f builds a two-element array on first call and returns
 * that same array afterward.
 */
using Tao.OpenGl;

namespace AGE_Engine3D.RenderObjects
{
    public struct TextureCoordinate2f
    {
        private float u ;
        private float v ;

        private float[] Vuv;

        public float[] ToArray2f()
        {
            if (Vuv == null)
            {
                Vuv = new float[2];
                Vuv[0] = this.u;
                Vuv[1] = this.v;            
            }

            return Vuv;
        }
    }
}
