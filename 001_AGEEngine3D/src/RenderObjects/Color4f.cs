/*
 * Stores an RGBA color as four floats plus a four-element array in red, green, blue, alpha order
 * for OpenGL-style calls.
 */
using Tao.OpenGl;

namespace AGE_Engine3D.RenderObjects
{
    /// <summary>
    /// This is wrapper channel to Handle OpenGL or DirectX Color Channels.
    /// </summary>
    public struct Color4f
    {
        private float alpha;        
            
        private float red;

        private float blue;

        private float green;

        private float[] Vrgba;

        /// <summary>
        /// A default struct has no array, so it is built on first call; the same array is returned
        /// each time and struct copies share it.
        /// </summary>
        public float[] ToArray4f()
        {
            if (Vrgba == null)
            {
                Vrgba = new float[4];
                Vrgba[0] = this.red;
                Vrgba[1] = this.green;
                Vrgba[2] = this.blue;
                Vrgba[3] = this.alpha;
            }       
             return Vrgba;
        }

        public Color4f(float r,float g, float b, float a)
        {
            this.red = r;
            this.green = g;
            this.blue = b;
            this.alpha = a;

            Vrgba = new float[4];
            Vrgba[0] = this.red;
            Vrgba[1] = this.green;
            Vrgba[2] = this.blue;
            Vrgba[3] = this.alpha;

        }

    }
}
