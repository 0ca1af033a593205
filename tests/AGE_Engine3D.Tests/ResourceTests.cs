using System;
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
            Assert.Equal(new[] { 0, 0, 0 }, Face.iNormals);
            Assert.Null(Face.iTextures);
            Assert.Equal("Red", Mesh.Materials[0].Name);
            Assert.Equal(new[] { "Red" }, Mesh.Meshes[0].MaterialNames);

            Assert.False(ResourceManager.LoadMeshResouse("Broken.obj"));
        }

        [Fact]
        public void VerdanaIsBuiltOnceAndMeasuresStringsByTheirCharacters()
        {
            using (Form Host = new Form())
            {
                OpenGLControl View = new OpenGLControl { Dock = DockStyle.Fill };
                Host.Controls.Add(View);
                Host.Show();
                Application.DoEvents();

                OutLineTypeFont Verdana = (OutLineTypeFont)ResourceManager.GetFont("Verdana");
                Assert.False(ResourceManager.LoadFontOutLine("Verdana", 12, 0, 0, 0, 700, false, false, false));
                Assert.Single(ResourceManager.FontResources.FindAll(F => F.FontName == "Verdana"));
                Assert.True(Verdana.CharHeight > 0);
                Assert.True(Verdana.GetStringLength("W") > Verdana.GetStringLength("i"));
                Assert.Equal(Verdana.GetStringLength("W") + Verdana.GetStringLength("i"), Verdana.GetStringLength("Wi"), 4);
            }
        }
    }
}
