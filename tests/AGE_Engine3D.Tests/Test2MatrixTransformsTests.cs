/*
 * Drives the matrix-transforms program through a test form or its own window. Its scene states are
 * checked by eye position, visibility, local scale and a count of bluish pixels read back from the
 * screen. Key presses set the simulation's key flags and then paint until the simulation clears
 * them. The simulation subclass points asset lookup at the program's folder before each set-up and
 * counts finished set-ups.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using AGE_Engine3D.Camera;
using AGE_Engine3D.Math;
using AGE_Engine3D.Spatial;
using Test2_MatrixTransforms;
using Xunit;

namespace AGE_Engine3D.Tests
{
    /// <summary>
    /// The program's simulation with its search folders pointed at the program's Assets (the test
    /// host starts elsewhere), counting its scene set-ups.
    /// </summary>
    class AssetTransform : MatrixAndSpaceTransform
    {
        public int SetUps = 0;

        /// <summary>
        /// The asset path is set before the base set-up, which loads from it, and the count rises
        /// only after a set-up returns.
        /// </summary>
        public override void InitializeSimulation()
        {
            ResourceManager.SetAssetPath(Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../003_Test2MatrixTransforms/Assets/")));
            base.InitializeSimulation();
            SetUps++;
        }
    }

    public class Test2MatrixTransformsTests
    {
        static AGE_Vector3Df Eye(ICamera Camera)
        {
            // The inverse view matrix sends the view-space origin back to the camera's world
            // position.
            return Camera.HView.Inverse() * new AGE_Vector3Df(0, 0, 0);
        }

        static bool Near(AGE_Vector3Df A, float X, float Y, float Z)
        {
            return System.Math.Abs(A.X - X) < 0.01 && System.Math.Abs(A.Y - Y) < 0.01 && System.Math.Abs(A.Z - Z) < 0.01;
        }

        /// <summary>
        /// Shows the form with the simulation and waits until the scene is set up.
        /// </summary>
        static OpenGLControl Started(TestForm Form, AssetTransform Simulation)
        {
            Form.TheSimulation = Simulation;
            Form.Show();
            Simulation.IsActive = true;
            // Paints for up to five seconds until the simulation reports it is set up.
            Assert.True(Screen.Step(Form.openGLControl1, () => Simulation.IsInitialize, 5));
            return Form.openGLControl1;
        }

        static int CupPixels(OpenGLControl View)
        {
            // Pixels whose blue exceeds red by more than 60 stand for the cups; the starting view
            // has none.
            return Screen.Count(Screen.Pixels(View), (r, g, b) => b > r + 60);
        }

        [Fact]
        public void SpacebarRunsEveryStateAndComesBackToStart()
        {
            using (TestForm Form = new TestForm())
            {
                AssetTransform Simulation = new AssetTransform();
                OpenGLControl View = Started(Form, Simulation);

                ISpatialNode Office = SceneGraph.WorldObjectList[0], Ceiling = SceneGraph.WorldObjectList[1], Table = SceneGraph.WorldObjectList[2];
                AGE_WalkThroughCamera Camera = (AGE_WalkThroughCamera)SceneGraph.CurrentCamera;
                Action Space = () =>
                {
                    Simulation.KeyboardKeys[(int)Keys.Space] = true;
                    // The simulation clears the flag when it handles the key, so waiting for that
                    // keeps presses from piling up.
                    Screen.Step(View, () => !Simulation.KeyboardKeys[(int)Keys.Space], 2);
                };

                Assert.Equal(new[] { false, false, true }, new[] { Office.IsVisable, Ceiling.IsVisable, Table.IsVisable });
                Assert.Equal(0, CupPixels(View));
                Assert.True(Near(Eye(Camera), 56.0f, 222.6852f, 6.0f));

                Space(); // SHOW_CUPS
                Assert.True(CupPixels(View) > 100);
                Space(); // MOVE_CAMERA_POS1
                Assert.True(Near(Eye(Camera), 56.0f, 230.0f, 6.0f));
                Space(); // SHOW_ORTHO
                Assert.True(Camera.IsOrtho);
                Space(); // SHOW_PERSPECTIVE
                Assert.False(Camera.IsOrtho);

                Space(); // MOVE_CAMERA_POS2, a glide of one second
                // Right after the press the camera is still gliding, so it is not yet at the
                // second position; it must get there within three seconds.
                Assert.False(Near(Eye(Camera), 95.7719f, 229.9174f, 6.0f));
                Assert.True(Screen.Step(View, () => Near(Eye(Camera), 95.7719f, 229.9174f, 6.0f), 3));

                Space(); // SHOW_WALLS: the walls grow from flat, then the ceiling shows
                Assert.True(Office.IsVisable);
                // A Z scale below 0.5 shows the walls start flattened, and the ceiling appears
                // only once they reach full height.
                Assert.True(Office.LocalTransform.col[2][2] < 0.5f);
                Assert.False(Ceiling.IsVisable);
                Assert.True(Screen.Step(View, () => Ceiling.IsVisable, 3));
                Assert.Equal(1.0f, Office.LocalTransform.col[2][2]);

                Space(); // WALKTROUGH: Path1, then Path2
                Assert.Equal("Path1.txt", Camera.CurrentPath.MyName);
                Assert.True(Camera.CurrentPath.IsActive);
                // The camera finishes Path1 and moves on to Path2 by itself, and Path2 stays
                // active.
                Assert.True(Screen.Step(View, () => Camera.CurrentPath.MyName == "Path2.txt", 5));
                Assert.True(Camera.CurrentPath.IsActive);

                Space(); // back to START
                Assert.False(Camera.CurrentPath.IsActive);
                // The last press restores every starting value: visibility, eye position and no
                // cups.
                Assert.Equal(new[] { false, false, true }, new[] { Office.IsVisable, Ceiling.IsVisable, Table.IsVisable });
                Assert.True(Near(Eye(Camera), 56.0f, 222.6852f, 6.0f));
                Assert.Equal(0, CupPixels(View));
            }
        }

        [Fact]
        public void ShiftSpaceThroughTheControlsKeyEventsStepsAndShiftAloneDoesNot()
        {
            using (TestForm Form = new TestForm())
            {
                AssetTransform Simulation = new AssetTransform();
                OpenGLControl View = Started(Form, Simulation);
                // OnKeyDown is protected on Control, so it is reached through reflection to go
                // through the control's own key handling.
                MethodInfo KeyDown = typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance);

                KeyDown.Invoke(View, new object[] { new KeyEventArgs(Keys.ShiftKey | Keys.Shift) });
                Screen.Step(View, () => false, 0.3);
                // Shift on its own must not step the states, so no cups appear.
                Assert.Equal(0, CupPixels(View));

                // The KeyCode of Space with Shift is still Space, so this press must step to
                // SHOW_CUPS.
                KeyDown.Invoke(View, new object[] { new KeyEventArgs(Keys.Space | Keys.Shift) });
                Assert.True(Screen.Step(View, () => !Simulation.KeyboardKeys[(int)Keys.Space], 2));
                Assert.True(CupPixels(View) > 100); // SHOW_CUPS
            }
        }

        [Fact]
        public void StandaloneWindowSetsTheSceneUpAgainOnF1AndEndsOnEscape()
        {
            AssetTransform Simulation = new AssetTransform();
            int Ticks = 0;
            using (Timer Presses = new Timer { Interval = 50 })
            {
                // The Windows Forms timer ticks on the message loop that Run pumps, so these
                // handlers interleave with frames. Every 50 ms they press F1 once after the first
                // set-up, and press Escape after the second set-up or after 200 ticks.
                Presses.Tick += (sender, e) =>
                {
                    Ticks++;
                    if (Simulation.SetUps == 1 && Simulation.IsInitialize && !Simulation.KeyboardKeys[(int)Keys.F1] && Ticks < 200)
                        Simulation.KeyboardKeys[(int)Keys.F1] = true;
                    if (Simulation.SetUps >= 2 || Ticks > 200)
                        Simulation.KeyboardKeys[(int)Keys.Escape] = true;
                };
                Presses.Start();
                OpenGLViewWindow.Run("AGE Engine3D - Matrix Transforms", 800, 600, 16, false, Simulation);
            }
            // Exactly two set-ups show that F1 rebuilt the scene once, and IsDone shows that
            // Escape ended it.
            Assert.Equal(2, Simulation.SetUps);
            Assert.True(Simulation.IsDone);
        }
    }
}
