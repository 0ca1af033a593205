/*
 * Loads a Wavefront OBJ model and its MTL material libraries into one container and draws it with
 * OpenGL. All vertex positions, normals and texture coordinates go into lists on the container.
 * Each object in the file becomes a BaseMesh that receives those lists by reference, along with
 * its faces and the material names it uses, and materials from every library are merged by name.
 * After LoadObjFile, Initialize asks each mesh to generate its list ID, RenderOpenGL draws each
 * mesh under each of its matching materials, and Dispose disposes the meshes once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

using Tao.OpenGl;

using AGE_Engine3D.Math;
using System.Windows.Forms;

namespace AGE_Engine3D.RenderObjects
{
    class MeshContainer : IMeshResource, IRenderOpenGL
    {
        /// <summary>
        /// Meshes in file order; each is added when the next o line starts or when the file ends.
        /// </summary>
        public List<BaseMesh> Meshes = null;

        /// <summary>
        /// File-wide lists in the order the v, vn and vt lines appear, passed by ref to every
        /// mesh's constructor.
        /// </summary>
        public List<AGE_Vector3Df> PositionList;
        public List<AGE_Vector3Df> NormalList;
        public List<AGE_TextureCoordinate2f> TextureList;

        /// <summary>
        /// Unique by name after LoadObjFile, which skips any material whose name is already
        /// present, so the first library to define a name wins.
        /// </summary>
        public List<Material> Materials;

        /// <summary>
        /// Set by LoadObjFile to the file name without its extension, for example ship for
        /// models/ship.obj.
        /// </summary>
        private String Name = "Untitled";
        public String ResourceName
        {
            get
            {
                return Name;
            }
        }

        public MeshContainer()
        {
            Meshes = new List<BaseMesh>();
            PositionList = new List<AGE_Vector3Df>();
            NormalList = new List<AGE_Vector3Df>();
            TextureList = new List<AGE_TextureCoordinate2f>();

            Materials = new List<Material>();
        }

        /// <summary>
        /// Must follow loading, since it visits only the meshes already in Meshes.
        /// </summary>
        public void Initialize()
        {
            foreach (BaseMesh temp in Meshes)
            {
                temp.Generate_List_ID();
            }
        }

        #region IDisposable Members

        private void CleanUp()
        {
            foreach (BaseMesh temp in Meshes)
                temp.Dispose();
        }


        private bool disposed = false;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// CleanUp runs whichever way Dispose is reached, and the disposed flag makes a second call
        /// do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {

                }
                this.CleanUp();
                disposed = true;
            }
        }

        #endregion


        /// <summary>
        /// With GL_COLOR_MATERIAL on for ambient and diffuse, any glColor call, including one made
        /// while a material loads, also sets those two material colors. A mesh is drawn once for
        /// each of its material names found in Materials, right after that material is loaded; a
        /// mesh whose names match none is not drawn.
        /// </summary>
        public void RenderOpenGL()
        {
            Gl.glEnable(Gl.GL_COLOR_MATERIAL);

            Gl.glColorMaterial(Gl.GL_FRONT_AND_BACK, Gl.GL_AMBIENT_AND_DIFFUSE);

            foreach (BaseMesh temp in Meshes)
            {
                foreach (String TempName in temp.MaterialNames)
                {
                    // When Materials was filled by LoadObjFile its names are unique, so each
                    // material name causes at most one draw of the mesh.
                    foreach (Material MatTemp in Materials)
                    {
                        if (MatTemp.Name == TempName)
                        {
                            MatTemp.LoadMaterial();
                            temp.RenderOpenGL();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the whole file into memory first; a read failure is printed and leaves no lines,
        /// so the method returns null. Any exception while parsing, such as a malformed number or a
        /// v, vt or vn line with too few values, is printed and also makes the result null instead
        /// of a partly built container.
        /// </summary>
        public static MeshContainer LoadObjFile(String FilePath)
        {
            MeshContainer Ret = null;
            List<String> FileLines = new List<String>();

            try
            {

                using (StreamReader reader = File.OpenText(FilePath))
                {
                    String currLine = "";

                    while ((currLine = reader.ReadLine()) != null)
                    {
                        FileLines.Add(currLine);
                    }

                    reader.Close();
                }
                
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            try
            {
                if (FileLines.Count > 0)
                {
                    Ret = new MeshContainer();

                    Ret.Name = Path.GetFileNameWithoutExtension(FilePath);

                    BaseMesh currentmesh = null;

                    // Tokens are split on spaces only, with runs of spaces collapsed, and the
                    // keyword is compared in upper case, so v and V are treated alike.
                    char[] Spliter = { ' ' };

                    foreach (String temp in FileLines)
                    {
                        if (temp.Length == 0)
                            continue;

                        // Only a # in the first column marks a comment; an indented # reaches the
                        // switch as a token and falls to the default case.
                        if (temp[0] == '#')
                            continue;

                        string[] Line = temp.Split(Spliter, StringSplitOptions.RemoveEmptyEntries);

                        if (Line.Length > 0)
                        {
                            switch (Line[0].ToUpper())
                            {
                                case "V":
                                    // Extra values after z, such as an optional w, are ignored.
                                    if (Line.Length >= 4)
                                    {
                                        // Numbers are read with the invariant culture, as OBJ files
                                        // write them with a decimal point whatever the locale.
                                        float x = float.Parse(Line[1], CultureInfo.InvariantCulture);
                                        float y = float.Parse(Line[2], CultureInfo.InvariantCulture);
                                        float z = float.Parse(Line[3], CultureInfo.InvariantCulture);

                                        Ret.PositionList.Add(new AGE_Vector3Df(x, y, z));
                                    }
                                    else
                                        throw new FileLoadException();
                                    break;

                                case "VT":

                                    // Only u and v are kept; a third texture value is ignored.
                                    if (Line.Length >= 3)
                                    {
                                        float x = float.Parse(Line[1], CultureInfo.InvariantCulture);
                                        float y = float.Parse(Line[2], CultureInfo.InvariantCulture);

                                        Ret.TextureList.Add(new AGE_TextureCoordinate2f(x, y));
                                    }
                                    else
                                        throw new FileLoadException();
                                    
                                    break;
                                
                                case "VN":

                                    if (Line.Length >= 4)
                                    {
                                        float x = float.Parse(Line[1], CultureInfo.InvariantCulture);
                                        float y = float.Parse(Line[2], CultureInfo.InvariantCulture);
                                        float z = float.Parse(Line[3], CultureInfo.InvariantCulture);

                                        AGE_Vector3Df TempNorm = new AGE_Vector3Df(x, y, z);

                                        // Stored as returned by UnitVector, not as written in the
                                        // file.
                                        Ret.NormalList.Add(TempNorm.UnitVector());
                                    }
                                    else
                                        throw new FileLoadException();
                                    
                                    break;

                                // These keywords for free-form curves and surfaces, and the
                                // smoothing groups below, are accepted and skipped.
                                case "VP":
                                    break;

                                // Degree Of Curve or Surface
                                case "DEG":
                                    break;
                                
                                // BMat Destination
                                case "BMAT":
                                    break;

                                // Resolution of Step
                                case "STEP":
                                    break;

                                // Surface Type
                                case "CSTYPE":
                                    break;

                                // Each o line closes the mesh in progress and opens a new one; g
                                // lines fall to the default case, so groups do not start meshes.
                                case "O":

                                    if (currentmesh != null)
                                    {
                                        Ret.Meshes.Add(currentmesh);
                                    }

                                    currentmesh = new BaseMesh(ref Ret.PositionList, ref Ret.NormalList, ref Ret.TextureList);

                                    if (Line.Length > 1)
                                        currentmesh.Name = Line[1];
                                    break;

                                // Smoothing
                                case "S":
                                    break;

                                //Faces
                                case "F":
                                    // Face lines are parsed from the full raw text, not the split
                                    // tokens. A face before any "o" line starts an unnamed mesh.
                                    FaceIndices TempFace;
                                    
                                    // A face line that ParseObjLine rejects is dropped without
                                    // failing the load.
                                    if (FaceIndices.ParseObjLine(temp,out TempFace))
                                    {
                                        if (currentmesh == null)
                                            currentmesh = new BaseMesh(ref Ret.PositionList, ref Ret.NormalList, ref Ret.TextureList);
                                        currentmesh.Faces.Add(TempFace);
                                    }

                                    break;

                                case "USEMTL":

                                    // usemtl before any object starts an unnamed mesh, as a face
                                    // does.
                                    if (currentmesh == null)
                                        currentmesh = new BaseMesh(ref Ret.PositionList, ref Ret.NormalList, ref Ret.TextureList);
                                    // A mesh may collect several names, and each one becomes a
                                    // separate draw in RenderOpenGL.
                                    currentmesh.MaterialNames.Add(Line[1]);

                                    break;

                                case "MTLLIB":

                                    // The library path is taken relative to the OBJ file's folder,
                                    // and only the first name after mtllib is read.
                                    List<Material> Materials = ParseMaterialLibrary(Line[1], Path.GetDirectoryName(FilePath));
                                    
                                    if (Materials != null)
                                    {
                                        if (Materials.Count > 0)
                                        {
                                            // Example: a library defining red and blue, merged
                                            // into a container that already has red, adds only
                                            // blue, and the earlier red keeps its values.
                                            bool IsNew = false;
                                            foreach (Material temp2 in Materials)
                                            {
                                                IsNew = true;

                                                for (int i = 0; i < Ret.Materials.Count; i++)
                                                {
                                                    if (Ret.Materials[i].Name == temp2.Name)
                                                    {
                                                        IsNew = false;
                                                        break;
                                                    }
                                                }

                                                if (IsNew)
                                                    Ret.Materials.Add(temp2);
                                                
                                            }
                                        }
                                    }

                                    break;

                                default:
                                    break;
                            }

                        }
                    }

                    // Adds the last mesh, since no later o line is left to add it.
                    if (currentmesh != null)
                        Ret.Meshes.Add(currentmesh);
                    
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                Ret = null;
            }

            return Ret;
        }

        /// <summary>
        /// Returns null when the file cannot be read or is empty; otherwise returns the materials
        /// in file order.
        /// </summary>
        private static List<Material> ParseMaterialLibrary(String FileName, String FolderPath)
        {
            List<Material> Ret = null;

            List<String> FileLines = new List<String>();

            try
            {

                // The folder and file name are joined with a backslash.
                using (StreamReader reader = File.OpenText(FolderPath + @"\" + FileName))
                {
                    String currLine = "";

                    while ((currLine = reader.ReadLine()) != null)
                    {
                        FileLines.Add(currLine);
                    }

                    reader.Close();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            try
            {
                if (FileLines.Count > 0)
                {
                    Ret = new List<Material>();

                    Material TempMat = null;

                    char[] Spliter = { ' ' };

                    foreach (String temp in FileLines)
                    {
                        if (temp.Length == 0)
                            continue;

                        if (temp[0] == '#')
                            continue;

                        string[] Line = temp.Split(Spliter, StringSplitOptions.RemoveEmptyEntries);

                        if (Line.Length > 0)
                        {
                            switch (Line[0].ToUpper())
                            {
                                case "NEWMTL":

                                    // A material is added when the next newmtl starts or, for the
                                    // last one, after the loop.
                                    if (TempMat != null)
                                        Ret.Add(TempMat);

                                    TempMat = new Material();
                                    TempMat.Name = Line[1];
                                    break;

                                case "NS":

                                    // Property lines before the first newmtl have no material to
                                    // go to and are skipped.
                                    if (TempMat != null)
                                        TempMat.Shininess = float.Parse(Line[1], CultureInfo.InvariantCulture);

                                    break;

                                case "KA":

                                    if (TempMat != null)
                                    {
                                        // Ka, Kd and Ks each need three values; a shorter line
                                        // throws and ends parsing.
                                        TempMat.AmbientColor.Red = float.Parse(Line[1], CultureInfo.InvariantCulture);
                                        TempMat.AmbientColor.Green = float.Parse(Line[2], CultureInfo.InvariantCulture);
                                        TempMat.AmbientColor.Blue = float.Parse(Line[3], CultureInfo.InvariantCulture);
                                    }

                                    break;

                                case "KD":

                                    if (TempMat != null)
                                    {
                                        TempMat.DiffuseColor.Red = float.Parse(Line[1], CultureInfo.InvariantCulture);
                                        TempMat.DiffuseColor.Green = float.Parse(Line[2], CultureInfo.InvariantCulture);
                                        TempMat.DiffuseColor.Blue = float.Parse(Line[3], CultureInfo.InvariantCulture);
                                    }

                                    break;

                                case "KS":

                                    if (TempMat != null)
                                    {
                                        TempMat.SpecularColor.Red = float.Parse(Line[1], CultureInfo.InvariantCulture);
                                        TempMat.SpecularColor.Green = float.Parse(Line[2], CultureInfo.InvariantCulture);
                                        TempMat.SpecularColor.Blue = float.Parse(Line[3], CultureInfo.InvariantCulture);
                                    }

                                    break;

                                case "MAP_KA":

                                    if (TempMat != null)
                                    { 
                                        // Only map_Ka sets TextureName; other keys, such as
                                        // map_Kd, reach the default case and are ignored.
                                        TempMat.TextureName = Line[1];
                                    }

                                    break;

                                default:
                                    break;
                            }
                        }
                    }

                    // On a parse error the message is printed, and the list built so far is
                    // returned with the material being parsed left out.
                    if (TempMat != null)
                        Ret.Add(TempMat);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return Ret;
        }
    }
}
