/*
 * Checks the camera types by mapping fixed points through their view or total matrices after a
 * window size is set, and comparing against hand-worked numbers. One test goes through the static
 * SceneGraph camera slot and clears it again so later tests start without a camera.
 */
using AGE_Engine3D.Camera;
using AGE_Engine3D.Math;
using Xunit;

namespace AGE_Engine3D.Tests
{
    public class CameraTests
    {
        [Fact]
        public void DrawingCameraAwayFromTheOriginMapsTheCornerPixelsToTheViewsCorners()
        {
            // The expected corners below are 30∓20 and -20±15, so the pixel grid spans a 40 by 30
            // box centred on (30, -20), with world Y falling as pixel rows go down.
            AGE_DrawingCamera Camera = new AGE_DrawingCamera("Drawing", new AGE_Vector3Df(30, -20, 10), new AGE_Vector3Df(200, 150, 50), new AGE_Vector3Df(40, 30, 50));
            Camera.ResizeWindow(400, 300);
            AGE_Vector3Df TopLeft = Camera.GetWorldCoordinates(new AGE_Vector3Df(0, 0, 0));
            AGE_Vector3Df BottomRight = Camera.GetWorldCoordinates(new AGE_Vector3Df(399, 299, 0));
            Assert.Equal(10f, TopLeft.X, 3);
            Assert.Equal(-5f, TopLeft.Y, 3);
            Assert.Equal(50f, BottomRight.X, 3);
            Assert.Equal(-35f, BottomRight.Y, 3);
        }

        [Fact]
        public void AFrameWithNoCameraMakesADefaultOneThatSeesTheOriginUpright()
        {
            SceneGraph.CurrentCamera = null;
            SceneGraph.RenderScence();
            AGE_Vector3Df Up = SceneGraph.CurrentCamera.HView * new AGE_Vector3Df(0, 0, 1);
            // Cleared again before the asserts so a failing check cannot leave this camera behind
            // for other tests.
            SceneGraph.CurrentCamera = null;
            Assert.Equal(0f, Up.X, 4);
            Assert.Equal(1f, Up.Y, 4);
            // World (0, 0, 1) comes out straight up on screen at depth -25, so world Z is screen
            // up for the default camera.
            Assert.Equal(-25f, Up.Z, 4);
        }

        [Fact]
        public void DrawingCameraInAMinimizedWindowKeepsAFiniteView()
        {
            AGE_DrawingCamera Camera = new AGE_DrawingCamera("Drawing", new AGE_Vector3Df(0, 0, 0), new AGE_Vector3Df(200, 150, 50), new AGE_Vector3Df(40, 30, 50));
            // A zero-sized window gives a zero width or height to divide by, yet every entry of
            // HTotal must stay a finite number.
            Camera.ResizeWindow(0, 0);
            Assert.DoesNotContain(Camera.HTotal.GetListValues(), V => float.IsNaN(V) || float.IsInfinity(V));
        }

        /// <summary>
        /// Largest |x| or |y| of the world box corners on screen, in normalised device coordinates.
        /// </summary>
        static float Reach(ICamera Camera)
        {
            float Max = 0;
            foreach (float X in new[] { -320f, 320f })
                foreach (float Y in new[] { -240f, 240f })
                {
                    AGE_Vector3Df P = Camera.HTotal * new AGE_Vector3Df(X, Y, 0);
                    Max = System.Math.Max(Max, System.Math.Max(System.Math.Abs(P.X), System.Math.Abs(P.Y)));
                }
            return Max;
        }

        [Fact]
        public void StaticCamerasKeepTheWholeWorldBoxInViewOnWideAndTallWindows()
        {
            ICamera[] Cameras =
            {
                new AGE_StaticCamera("New", new AGE_Vector3Df(0, 0, 10), new AGE_Vector3Df(0, 0, 0), new AGE_Vector3Df(0, 1, 0)),
                new StaticCamera("Old", new AGE_Vector3Df(0, 0, 10), new AGE_Vector3Df(0, 0, 0))
            };
            foreach (ICamera Camera in Cameras)
            {
                foreach (int[] Window in new[] { new[] { 1000, 300 }, new[] { 300, 1000 } })
                {
                    // The same camera is resized twice, so the second size must fully replace the
                    // first.
                    Camera.ResizeWindow(Window[0], Window[1]);
                    // A reach of exactly 1 on both window shapes means the box touches the edges
                    // in one direction and stays inside in the other.
                    Assert.Equal(1.0f, Reach(Camera), 4);
                }
            }
        }
    }
}
