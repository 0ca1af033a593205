using System.Windows.Forms;
using AGE_Engine3D.Spatial;
using Test01_Triangles;
using Xunit;

namespace AGE_Engine3D.Tests
{
    public class Test01TrianglesTests
    {
        [Fact]
        public void DancingTrianglesDrawOnBlueAndKeepTurning()
        {
            using (TestForm Form = new TestForm())
            {
                DancingTriangles Simulation = new DancingTriangles();
                Form.TheSimulation = Simulation;
                Form.Show();
                Simulation.IsActive = true;
                Assert.True(Screen.Step(Form.openGLControl1, () => Simulation.IsInitialize, 5));
                Screen.Step(Form.openGLControl1, () => false, 0.2);

                SpatialBaseContainer Root = (SpatialBaseContainer)SceneGraph.WorldObjectList[0];
                float[] Before = Root.LocalTransform.GetListValues();
                byte[] First = Screen.Pixels(Form.openGLControl1);
                Screen.Step(Form.openGLControl1, () => false, 0.5);
                byte[] Later = Screen.Pixels(Form.openGLControl1);

                // The clear colour (0, 0.5, 1) fills the corner; the triangles cover a good part of
                // the rest in blended colours.
                Assert.Equal(new byte[] { 0, 128, 255 }, new[] { First[0], First[1], First[2] });
                Assert.True(Screen.Count(First, (r, g, b) => r > 60 && g > 60 && b < 200) > 50);
                Assert.NotEqual(Before, Root.LocalTransform.GetListValues());
                Assert.NotEqual(First, Later);
                // A drawn step advances the frame-rate timer once, so the rate it keeps is the one
                // the simulation took.
                Assert.Equal(Simulation.FrameRate, Microsoft.Samples.DirectX.UtilityToolkit.DXTimer.lastFrameRate);
            }
        }
    }
}
