/*
 * Builds and draws triangle meshes stored as separate lists of positions, normals, texture
 * coordinates and colours, with index triples for each face. FaceIndices.ParseObjLine turns an OBJ
 * face line into zero-based indices. BaseMesh draws each face's three corners in immediate mode,
 * fetching only the attributes whose index array is set. Generate_List_ID records that drawing in
 * an OpenGL display list, and RenderOpenGL replays the list if one was built or else draws
 * directly. Dispose deletes the list.
 */
using System;
using System.Collections.Generic;
using AGE_Engine3D.Math;
using Tao.OpenGl;

namespace AGE_Engine3D.RenderObjects
{
    /// <summary>
    /// ///////////////////////////////////////////////
    /// http://omni-targa.sourceforge.net/fileformats/obj-spec.html#FaceElementsFaces
    /// </summary>
    public interface IRenderOpenGL
    {
        void RenderOpenGL();
    }

    /// <summary>
    /// Each array, when set, holds three indices into the matching BaseMesh list; a null array
    /// means the face lacks that attribute.
    /// </summary>
    public struct FaceIndices
    {
        public int[] iVertices;
        public int[] iNormals;
        public int[] iTextures;
        public int[] iColors;

        /// <summary>
        /// Builds a face with position indices only; the other arrays stay null.
        /// </summary>
        private static FaceIndices Position_Only(int V0, int V1, int V2)
        {
            FaceIndices tmpFace = new FaceIndices();
            
            tmpFace.iVertices = new int[3] { V0, V1, V2 };
            
            return tmpFace;
        }
        
        private static FaceIndices Position_And_Normal(int V0, int V1, int V2,int N0,int N1,int N2)
        {
            FaceIndices tmpFace = new FaceIndices();

            tmpFace.iVertices = new int[3] { V0, V1, V2 };
            tmpFace.iNormals = new int[3] { N0,N1,N2 };

            return tmpFace;
        }
        
        private static FaceIndices Position_Normal_And_Texture(int V0, int V1, int V2, int N0, int N1, int N2, int T0, int T1, int T2)
        {
            FaceIndices tmpFace = new FaceIndices();

            tmpFace.iVertices = new int[3] { V0, V1, V2 };
            tmpFace.iNormals = new int[3] { N0, N1, N2 };
            tmpFace.iTextures = new int[3] { T0, T1, T2 };

            return tmpFace;
        }
        
        private static FaceIndices Position_Normal_Texture_And_Color(int V0, int V1, int V2, int N0, int N1, int N2, int T0, int T1, int T2, int C0, int C1, int C2)
        {
            FaceIndices tmpFace = new FaceIndices();

            tmpFace.iVertices = new int[3] { V0, V1, V2 };
            tmpFace.iNormals = new int[3] { N0, N1, N2 };
            tmpFace.iTextures = new int[3] { T0, T1, T2 };
            tmpFace.iColors = new int[3] { C0, C1, C2 };

            return tmpFace;
        }
        
        /// <summary>
        /// Returns true only for lines that start with f or F and have at least three corner
        /// fields. Fields past the third are ignored, so a quad yields only its first triangle.
        /// </summary>
        public static bool ParseObjLine(string CurrLine, out FaceIndices result)
        {
                        
            result = new FaceIndices();

            char[] SpaceSeparator = new char[1] { ' ' };
            char[] SlashSeparator = new char[1] { '/' };

            // Only spaces separate fields here, and runs of them count as one.
            string[] stringArray = CurrLine.Split(SpaceSeparator, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                if (stringArray.Length >= 4 && stringArray[0].ToUpper() == "F")
                {
                    result = new FaceIndices();

                    // Splitting on '/' keeps empty entries, so "1//3" yields three parts and its
                    // empty middle slot means no texture index.
                    string[] sub1 = stringArray[1].Split(SlashSeparator);
                    string[] sub2 = stringArray[2].Split(SlashSeparator);
                    string[] sub3 = stringArray[3].Split(SlashSeparator);

                    if(sub1.Length >= 1)
                        result.iVertices = new int[3] { int.Parse(sub1[0]) - 1, int.Parse(sub2[0]) - 1, int.Parse(sub3[0]) - 1 };

                    // The first corner's layout decides for all three corners; "1//3" has an empty
                    // texture slot, so no texture indices are set.
                    if (sub1.Length >= 2 && sub1[1].Length > 0)
                        result.iTextures = new int[3] { int.Parse(sub1[1]) - 1, int.Parse(sub2[1]) - 1, int.Parse(sub3[1]) - 1 };

                    if (sub1.Length >= 3)
                        result.iNormals = new int[3] { int.Parse(sub1[2]) - 1, int.Parse(sub2[2]) - 1, int.Parse(sub3[2]) - 1 };

                    return true;
                }
            }
            catch (Exception ioex)
            {
                // A bad number or a corner with too few parts throws, and the message is written
                // to the console; the method then returns false.
                Console.WriteLine(ioex.Message);
            }
            return false;
        }
    }

    public class BaseMesh : IRenderOpenGL, IDisposable
    {
        public List<AGE_Vector3Df> MeshVetices = null;
        public List<AGE_Vector3Df> MeshNormals = null;
        public List<AGE_TextureCoordinate2f> MeshTextureCoords = null;
        public List<AGE_Color4f> MeshColors = null;
        public List<FaceIndices> Faces = null;
        public List<string> MaterialNames = null;
        public string Name = "";
        public int GL_List_ID = -1;
        bool IsInit = false;
        
        #region Consturctors
        /// <summary>
        /// The lists are stored by reference, so later changes the caller makes to them show up in
        /// drawing. Only this constructor leaves MaterialNames null.
        /// </summary>
        public BaseMesh(ref List<AGE_Vector3Df> Vetices)
        {
            MeshVetices = Vetices;
            MeshNormals = null;
            MeshTextureCoords = null;
            MeshColors = null;
            Faces = new List<FaceIndices>();
        }
        
        public BaseMesh(ref List<AGE_Vector3Df> Vetices,ref List<AGE_Vector3Df> Normals)
        {
            MeshVetices = Vetices;
            MeshNormals = Normals;
            MeshTextureCoords = null;
            MeshColors = null;
            Faces = new List<FaceIndices>();
            MaterialNames = new List<string>();
        }
        
        public BaseMesh(ref List<AGE_Vector3Df> Vetices, ref List<AGE_Vector3Df> Normals, ref List<AGE_TextureCoordinate2f> TextureCoords)
        {
            MeshVetices = Vetices;
            MeshNormals = Normals;
            MeshTextureCoords = TextureCoords;
            MeshColors = null;
            Faces = new List<FaceIndices>();
            MaterialNames = new List<string>();
        }
        
        public BaseMesh(ref List<AGE_Vector3Df> Vetices, ref List<AGE_Vector3Df> Normals, ref List<AGE_TextureCoordinate2f> TextureCoords, ref List<AGE_Color4f> Colors)
        {
            MeshVetices = Vetices;
            MeshNormals = Normals;
            MeshTextureCoords = TextureCoords;
            MeshColors = Colors;
            Faces = new List<FaceIndices>();
            MaterialNames = new List<string>();
        }
        
        #endregion

        /// <summary>
        /// Replays the compiled list once Generate_List_ID has succeeded; otherwise it draws in
        /// immediate mode on every call.
        /// </summary>
        public void RenderOpenGL()
        {
            if (IsInit && GL_List_ID != -1)
            {
                Gl.glCallList(GL_List_ID);
            }
           else
            {
                OpenGlDrawingCode();
            }
        }

        public void Generate_List_ID()
        {
            // Any existing list is deleted first, so calling this again recompiles from the
            // current data.
            if(IsInit)
            {
                CleanUp();
            }
            
            if (GL_List_ID == -1)
            {
                GL_List_ID = Gl.glGenLists(1);
                // GL_COMPILE records the commands without drawing them.
                Gl.glNewList(GL_List_ID, Gl.GL_COMPILE);
                
                if (OpenGlDrawingCode())
                {
                    Gl.glEndList();
                    IsInit = true;
                }
                else
                {
                    // After a failed draw the half-recorded list is ended and then deleted, so
                    // RenderOpenGL falls back to drawing directly.
                    Gl.glEndList();
                    CleanUp();
                }
            }

        }

        public bool OpenGlDrawingCode()
        {
            bool myResult = false;
            // glEnd runs after the try block even when an exception was caught, so every glBegin
            // is matched.
            Gl.glBegin(Gl.GL_TRIANGLES);
            try
            {
                foreach (var myFace in Faces)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        // Attributes are set before glVertex3fv because OpenGL attaches the
                        // current colour, texture coordinate and normal to the next vertex.
                        if (myFace.iColors != null) Gl.glColor4fv(MeshColors[myFace.iColors[i]].ToArray4f());
                        if (myFace.iTextures != null) Gl.glTexCoord2fv(MeshTextureCoords[myFace.iTextures[i]].ToArray2f());
                        if (myFace.iNormals != null) Gl.glNormal3fv(MeshNormals[myFace.iNormals[i]].ToArray3f());

                        Gl.glVertex3fv(MeshVetices[myFace.iVertices[i]].ToArray3f());
                    }
                }
                myResult = true;
            }
            catch (Exception)
            {
                // An index out of range, or a null list for an indexed attribute, ends the loop
                // here and makes the method return false.
                myResult = false;
            }
            Gl.glEnd();
            return myResult;
        }

        private void CleanUp()
        {
            // Does nothing when no list exists, so a second call deletes nothing.
            if (GL_List_ID != -1)
            {
                Gl.glDeleteLists(this.GL_List_ID, 1);
                IsInit = false;
                GL_List_ID = -1;
            }
        }

        #region IDisposable Members

        private bool disposed = false; // to detect redundant calls
        // This code added to correctly implement the disposable pattern.

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // The disposed flag makes every call after the first do nothing. Deleting the list
            // needs the GL context that made it to be current.
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Dispose of any "managed" (GCed) resources here.
                    
                }

                // Now dispose of OpenGL resources, these are not managed by GC.
                CleanUp();
                this.disposed = true;
            }
        }

        #endregion

    }
}
