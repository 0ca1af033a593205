using System;
using System.Drawing;

using AGE_Engine3D.Math;

namespace AGE_Engine3D.RenderObjects
{
    /// <summary>
    /// A default Vertex has every flag false. Assigning Normal or Color through its property raises
    /// the matching flag, so renderers can tell which optional attributes were filled in.
    /// </summary>
    public struct Vertex
    {
        // <summary>
        // set this "true" if you want internal valiables contanis normal vector
        // </summary>
        public Boolean IsNormal;

        // <summary>
        // set this "true" if you want internal valiables contanis color
        // </summary>
        public Boolean IsColor;

        // <summary>
        // set this "true" if you want internal valiables contanis texture
        // </summary>
        public Boolean IsTextured;

        public AGE_Vector3Df Position;
        private AGE_Vector3Df _Normal;
        private AGE_Color4f _Color;
        private AGE_TextureCoordinate2f _TextureCoor;
        /// <summary>
        /// Access to  the nomal vector
        /// </summary>
        public AGE_Vector3Df Normal 
        {
            get { return _Normal; }
            set 
            {
                _Normal = value;
                // The setter never clears the flag. Only a direct write to IsNormal can turn it
                // off again.
                IsNormal = true;
            }
        }

        public AGE_Color4f Color 
        {
            get 
            {
                return _Color;
            }
            set 
            {            
                _Color = value;
                IsColor = true;
            }
        }

        public AGE_TextureCoordinate2f TextureCoor
        {
            get 
            {
                return _TextureCoor; 
            }
            set 
            {
                _TextureCoor = value; 
            }
        }
    }
}
