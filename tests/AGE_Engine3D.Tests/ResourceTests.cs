/*
 * Loads sample OBJ files from the Data folder next to the test binaries through the shared
 * resource manager and checks the parsed mesh. Also checks the two array views of a colour and the
 * outline font built for a live GL window.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using AGE_Engine3D.RenderObjects;
using AGE_Engine3D.Text;
using Xunit;

namespace AGE_Engine3D.Tests
{
    public class ResourceTests
    {
        [Fact]
        public void ObjWithMaterialsAndNormalOnlyFacesLoadsAndBrokenOneGivesFalse()
        {
            ResourceManager.SetAssetPath(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data/"));
            Assert.True(ResourceManager.LoadMeshResouse("Tri.obj"));
            MeshContainer Mesh = (MeshContainer)ResourceManager.GetMeshObject("Tri.obj");

            Assert.Equal(3, Mesh.PositionList.Count);
            Assert.Equal(1, Mesh.NormalList[0].Z);
            FaceIndices Face = Mesh.Meshes[0].Faces[0];
            Assert.Equal(new[] { 0, 1, 2 }, Face.iVertices);
            // The face lists normals but no texture coordinates, so iTextures stays null rather
            // than an empty array; indices come out zero-based.
            Assert.Equal(new[] { 0, 0, 0 }, Face.iNormals);
            Assert.Null(Face.iTextures);
            Assert.Equal("Red", Mesh.Materials[0].Name);
            Assert.Equal(new[] { "Red" }, Mesh.Meshes[0].MaterialNames);

            // A malformed file is reported by a false return, not an exception.
            Assert.False(ResourceManager.LoadMeshResouse("Broken.obj"));
        }

        [Fact]
        public void AnObjWithoutObjectLinesLoadsItsDecimalsUnderACommaLocale()
        {
            ResourceManager.SetAssetPath(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data/"));
            CultureInfo Was = CultureInfo.CurrentCulture;
            // A culture with a comma decimal separator would misread "0.5" unless the loader
            // parses with a fixed culture; the old culture is restored in finally.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try { Assert.True(ResourceManager.LoadMeshResouse("Plain.obj")); }
            finally { Thread.CurrentThread.CurrentCulture = Was; }
            MeshContainer Mesh = (MeshContainer)ResourceManager.GetMeshObject("Plain.obj");

            Assert.Equal(0.5f, Mesh.PositionList[1].X);
            Assert.Equal(0.5f, Mesh.Materials[0].DiffuseColor.Green);
            Assert.Equal(new[] { 0, 1, 2 }, Mesh.Meshes[0].Faces[0].iVertices);
            // The file has no object lines, yet its faces and material still land in Meshes[0].
            Assert.Equal(new[] { "Red" }, Mesh.Meshes[0].MaterialNames);
        }

        [Fact]
        public void ColourChannelsSetOnACopyShowInBothItsArraysAndNotInTheOriginal()
        {
            AGE_Color4f Original = new AGE_Color4f(1, 0, 0, 1);
            AGE_Color4f Copy = Original;
            Copy.Red = 0.5f;
            Assert.Equal(new[] { 0.5f, 0, 0, 1 }, Copy.ToArray4f());
            // 0.5 × 255 = 127.5 comes out as 127, so the integer array truncates rather than
            // rounds; 1 gives 255.
            Assert.Equal(new[] { 127, 0, 0, 255 }, Copy.ToArray4i());
            // Copy was made by assignment, so changing it must leave Original untouched.
            Assert.Equal(new[] { 1f, 0, 0, 1 }, Original.ToArray4f());
        }

        [Fact]
        public void VerdanaIsBuiltOnceAndMeasuresStringsByTheirCharacters()
        {
            using (Form Host = new Form())
            {
                OpenGLControl View = new OpenGLControl { Dock = DockStyle.Fill };
                Host.Controls.Add(View);
                Host.Show();
                // The form is shown and messages pumped so the control's window exists before
                // fonts are looked up.
                Application.DoEvents();

                OutLineTypeFont Verdana = (OutLineTypeFont)ResourceManager.GetFont("Verdana");
                // Asking for Verdana again returns false and adds no second entry.
                Assert.False(ResourceManager.LoadFontOutLine("Verdana", 12, 0, 0, 0, 700, false, false, false));
                Assert.Single(ResourceManager.FontResources.FindAll(F => F.FontName == "Verdana"));
                Assert.True(Verdana.CharHeight > 0);
                Assert.True(Verdana.GetStringLength("W") > Verdana.GetStringLength("i"));
                // The width of "Wi" must equal the sum of its characters' widths, to four places.
                Assert.Equal(Verdana.GetStringLength("W") + Verdana.GetStringLength("i"), Verdana.GetStringLength("Wi"), 4);
            }
        }
    }
}
