/*
 * Draws its vertex list as a single OpenGL triangle fan or strip, chosen by IsFan.
 */
using System.Collections.Generic;
using Tao.OpenGl;
using AGE_Engine3D.Math;

namespace AGE_Engine3D.RenderObjects
{
	class TriangleGroup : IRenderOpenGL
	{
		//List of Vertices
		public List<Vertex> Vetices = new List<Vertex>();
		
		//fan or strip
		public bool IsFan = false;
		
		//RENDER FUNCTION
		public void RenderOpenGL()
		{
			if(IsFan)
				Gl.glBegin(Gl.GL_TRIANGLE_FAN);
			else
				Gl.glBegin(Gl.GL_TRIANGLE_STRIP);
			
			foreach(Vertex v in Vetices)
			{
				// Colour, texture coordinate and normal are optional and are set before
				// glVertex3fv because OpenGL attaches the current values to each vertex. A vertex
				// without one reuses the last value set.
				if(v.IsColor)
					Gl.glColor4fv(v.Color.ToArray4f());
				
				if(v.IsTextured)
					Gl.glTexCoord2fv(v.TextureCoor.ToArray2f());
				
				if(v.IsNormal)
					Gl.glNormal3fv(v.Normal.ToArray3f());
				
				Gl.glVertex3fv(v.Position.ToArray3f());
			}
			Gl.glEnd();
		}
	}
}
