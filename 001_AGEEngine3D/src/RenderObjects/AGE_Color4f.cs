namespace AGE_Engine3D.RenderObjects
{

    /// <summary>
    /// RGBA colour. Vrgba and Vrgba_i hold red, green, blue and alpha at indices 0 to 3, not in
    /// field declaration order.
    /// </summary>
    public struct AGE_Color4f
    {
        private float alpha;
        private float red;
        private float blue;
        private float green;
        public float[] Vrgba;
        public int[] Vrgba_i;

        /// <summary>
        /// The array is built only when null, as in a default-constructed value or after a channel
        /// was set. Later calls return that same array, and struct copies share the reference
        /// until one of them sets a channel.
        /// </summary>
        public float[] ToArray4f()
        {
            if (Vrgba == null)
            {
                Vrgba = new float[4];
                Vrgba[0] = red;
                Vrgba[1] = green;
                Vrgba[2] = blue;
                Vrgba[3] = alpha;
            }
            return Vrgba;
        }

        /// <summary>
        /// The cast truncates, so a channel of 0.5 gives 127 rather than 128, and 1 gives 255.
        /// </summary>
        public int[] ToArray4i()
        {
            if (Vrgba_i == null)
            {
                Vrgba_i = new int[4];
                Vrgba_i[0] = (int)(255 * red);
                Vrgba_i[1] = (int)(255 * green);
                Vrgba_i[2] = (int)(255 * blue);
                Vrgba_i[3] = (int)(255 * alpha);
            }
            return Vrgba_i;
        }
        public float Red
        {
            get
            {
                return red;
            }
            set
            {
                // Clamps to 0..1, so 1.3 stores 1 and -0.2 stores 0. Both arrays are then
                // dropped, to be rebuilt from the channels, so a copy sharing them is not changed.
                float aux = value;
                if (aux > 1f) aux = 1f;
                if (aux < 0f) aux = 0f;
                red = aux;
                Vrgba = null;
                Vrgba_i = null;
            }
        }

        public float Green
        {
            get
            {
                return green;
            }
            set
            {
                float aux = value;
                if (aux > 1f) aux = 1f;
                if (aux < 0f) aux = 0f;
                green = aux;
                Vrgba = null;
                Vrgba_i = null;
            }
        }

        public float Blue
        {
            get
            {
                return blue;
            }
            set
            {
                float aux = value;
                if (aux > 1f) aux = 1f;
                if (aux < 0f) aux = 0f;
                blue = aux;
                Vrgba = null;
                Vrgba_i = null;
            }
        }

        public float Alpha
        {
            get
            {
                return alpha;
            }
            set
            {
                float aux = value;
                if (aux > 1f) aux = 1f;
                if (aux < 0f) aux = 0f;
                alpha = aux;
                Vrgba = null;
                Vrgba_i = null;
            }
        }

        /// <summary>
        /// Fills both arrays up front so the ToArray methods return them without rebuilding.
        /// </summary>
        public AGE_Color4f(float r, float g, float b, float a)
        {
            red = r;
            green = g;
            blue = b;
            alpha = a;
            Vrgba = new float[4];
            Vrgba[0] = red;
            Vrgba[1] = green;
            Vrgba[2] = blue;
            Vrgba[3] = alpha;
            Vrgba_i = new int[4];
            Vrgba_i[0] = (int)(255 * red);
            Vrgba_i[1] = (int)(255 * green);
            Vrgba_i[2] = (int)(255 * blue);
            Vrgba_i[3] = (int)(255 * alpha);
        }
    }
}
