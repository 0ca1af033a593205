/*
 * Draws the three stored vertices as one OpenGL triangle, sending each vertex's optional color,
 * texture coordinate and normal before its position.
 */
using Tao.OpenGl;
using AGE_Engine3D.Math;

namespace AGE_Engine3D.RenderObjects
{
   public class Triangle : IRenderOpenGL
   {
      public Vertex[] Vetices = new Vertex[3];
      public void RenderOpenGL()
      {
         Gl.glBegin(Gl.GL_TRIANGLES);
         {
            foreach (Vertex Vert in Vetices)
            {
               if (Vert.IsColor)
                  Gl.glColor4fv(Vert.Color.ToArray4f());
               if (Vert.IsTextured)
                  Gl.glTexCoord2fv(Vert.TextureCoor.ToArray2f());
               if (Vert.IsNormal)
                  Gl.glNormal3fv(Vert.Normal.ToArray3f());
               // The position comes last because OpenGL attaches the current color, texture
               // coordinate and normal to the vertex at this call.
               Gl.glVertex3fv(Vert.Position.ToArray3f());
            }
         }
         Gl.glEnd();
      }
   }
}
