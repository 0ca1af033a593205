/*
 * Holds one material's colours and shininess. LoadMaterial pushes them into OpenGL: it sets the
 * current colour to the diffuse colour, then applies ambient, diffuse, specular and shininess to
 * both front and back faces.
 */
using Tao.OpenGl;

namespace AGE_Engine3D.RenderObjects
{
    class Material
    {
        public string Name;
        public AGE_Color4f AmbientColor = new AGE_Color4f(0.2f, 0.2f, 0.2f, 1.0f);
        public AGE_Color4f DiffuseColor = new AGE_Color4f(0.8f, 0.8f, 0.8f, 1.0f);
        public AGE_Color4f SpecularColor = new AGE_Color4f(1.0f, 1.0f, 1.0f, 1.0f);
        public string TextureName;
        public float Transparency = 1.0f;
        public float Shininess = 0.0f;

        public void LoadMaterial()
        {
            // The current colour is what OpenGL uses when lighting is off, while the material
            // values below apply when it is on.
            Gl.glColor4fv(DiffuseColor.ToArray4f());
	
            Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_AMBIENT, AmbientColor.ToArray4f());
            Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_DIFFUSE, DiffuseColor.ToArray4f());
            Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_SPECULAR, SpecularColor.ToArray4f());
            Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_SHININESS, ref Shininess);

        }
    }
}
