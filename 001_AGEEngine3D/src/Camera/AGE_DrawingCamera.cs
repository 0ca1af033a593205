/*
 * Keeps an orthographic camera that looks down the negative Z axis from a fixed location, caches
 * the product of its projection and view matrices, and draws a reference grid over the visible
 * area. The constructor builds the view and a first projection from the viewable cube.
 * ResizeWindow, which Initailize also reaches, then fits the projection to the window's aspect and
 * recomputes the world-space corners of the visible area, and RenderOpenGL lays out its grid lines
 * between those corners. Assigning HView or HProj marks the cached HTotal stale, and the next read
 * of HTotal, as in GetWorldCoordinates, rebuilds it.
 */
using System;
using AGE_Engine3D.RenderObjects;
using AGE_Engine3D.Math;
using System.Drawing;
using AGE_Engine3D.HUD;

using Tao.OpenGl;


namespace AGE_Engine3D.Camera
{
    public class AGE_DrawingCamera : ICamera , IRenderOpenGL
    {
        public String Name = "Default";

        public AGE_Matrix_44 HView
        {
            get
            {
                return _HView;
            }
            set
            {
                Is_HTotal_Calced = false;
                _HView = value;
            }
        }

        public AGE_Matrix_44 HProj
        {
            get
            {
                return _HProj;
            }
            set
            {
                Is_HTotal_Calced = false;
                _HProj = value;
            }
        }

        /// <summary>
        /// Lazily computes HProj * HView on the first read after either matrix changes. The cache
        /// flag is cleared by both setters and by CalculateOpenGLViewProjection, which writes
        /// _HProj directly.
        /// </summary>
        public AGE_Matrix_44 HTotal
        {
            get
            {
                if (!Is_HTotal_Calced)
                    Calculate_HTotal();
                return _HTotal;
            }
        }

        public String CameraName
        {
            get
            {
                return Name;
            }
            set
            {
                Name = value;
            }
        }

        /// <summary>
        /// Optional; when set, it is resized along with the window and drawn after the grid.
        /// </summary>
        public AGE_Engine3D.HUD.CrossHair CurrentCrossHair = null;

        /// <summary>
        /// Spacing between major grid lines in world units; RenderOpenGL draws minor lines at a
        /// fifth of this spacing.
        /// </summary>
        public float MajorGridDist = 1.0f;
        /// <summary>
        /// Stored as RGBA, but the grid passes these arrays to glColor3fv, which reads only the
        /// first three entries.
        /// </summary>
        public float[] MajorGridColor = new float[] { 1.0f, 0.5f, 0.5f, 1.0f };
        public float[] MinorGridColor = new float[] { 0.588235f, 1.0f, 0.784314f, 1.0f };

        /// <summary>
        /// Size of the region that must stay visible; CalculateOpenGLViewProjection widens one axis
        /// of it to match the window aspect.
        /// </summary>
        public float CameraCubeWidth = 640.0f;
        public float CameraCubeHieght = 480.0f;
        public float CameraCubeDepth = 100.0f;

        /// <summary>
        /// Overall extent of the world; its depth sets the far plane of the resized projection and
        /// the grid's distance from the camera.
        /// </summary>
        public float WorldCubeWidth = 640.0f;
        public float WorldCubeHieght = 480.0f;
        public float WorldCubeDepth = 100.0f;

        /// <summary>
        /// Window width over height, recomputed on each resize.
        /// </summary>
        public float ScreenAspect = 1.0f;

        public bool IsOrtho = true;

        private float ScreenWidth;
        private float ScreenHeight;

        /// <summary>
        /// Set in the constructor; ResetCamera rebuilds the view from these two points, and the
        /// projection bounds and grid corners are centered on Location.
        /// </summary>
        private AGE_Vector3Df Location;
        private AGE_Vector3Df Target;

        private AGE_Matrix_44 _HView;
        private AGE_Matrix_44 _HProj;
        private AGE_Matrix_44 _HTotal;

        private bool _IsInitalized;
        public bool IsInitalized
        {
            get
            {
                return _IsInitalized;
            }
        }

        /// <summary>
        /// World-space corners of the visible rectangle, refreshed by CalculateOpenGLViewProjection
        /// and read by RenderOpenGL; both corners share the same Z.
        /// </summary>
        private AGE_Vector3Df UpLeftScreenCorner;
        private AGE_Vector3Df LowRightScreenCorner;

        private bool Is_HTotal_Calced = false;

        /// <summary>
        /// CurrentLimits supplies only the viewable width and height, and the viewable depth is
        /// taken from the world depth. Example: position (0,0,10) with world depth 100 gives a
        /// target of (0,0,-100), so the camera looks straight down -Z with +Y up.
        /// </summary>
        public AGE_DrawingCamera(String Name, AGE_Vector3Df IntialPosition, AGE_Vector3Df WorldSizeLimits, AGE_Vector3Df CurrentLimits)
        {
            CameraName = Name;

            // Setup The Cube that defines the world in 3D
            WorldCubeDepth = WorldSizeLimits._Z;
            WorldCubeHieght = WorldSizeLimits._Y;
            WorldCubeWidth = WorldSizeLimits._X;

            // Setup the Cube that defines the viewable area at given point in time
            CameraCubeDepth = WorldCubeDepth;
            CameraCubeHieght = CurrentLimits._Y;
            CameraCubeWidth = CurrentLimits._X;

            Location = IntialPosition;
            Target = new AGE_Vector3Df(ref IntialPosition);
            Target.Z = -WorldCubeDepth;

            AGE_Vector3Df UpVector = new AGE_Vector3Df(0, 1, 0);

            HView = AGE_Matrix_44.HView(ref Location, ref Target, ref UpVector);

            // Top and bottom are passed in top-then-bottom order, the same order
            // CalculateOpenGLViewProjection uses. HView already moves Location to the origin, so
            // the bounds are relative to it.
            HProj = AGE_Matrix_44.HOrtho((-0.5f * CameraCubeWidth),
                                                        (0.5f * CameraCubeWidth),
                                                        (0.5f * CameraCubeHieght),
                                                        (-0.5f * CameraCubeHieght),
                                                        0,
                                                        CameraCubeDepth);
        }

        /// <summary>
        /// Rebuilds HView from the stored Location and Target, which replaces any view matrix
        /// assigned through HView since construction.
        /// </summary>
        public void ResetCamera()
        {
            AGE_Vector3Df UpVector = new AGE_Vector3Df(0, 1, 0);
            HView = AGE_Matrix_44.HView(ref Location, ref Target, ref UpVector);
        }

        #region MouseEvents

        public void MouseClick(System.Drawing.Point MousePt, MouseButtonPressType PressedButton)
        {
        }

        public void MouseDoulbeClick(System.Drawing.Point MousePt, MouseButtonPressType PressedButton)
        {
        }

        public void MouseDown(System.Drawing.Point MousePt, MouseButtonPressType PressedButton)
        {
        }

        public void MouseUp(System.Drawing.Point MousePt, MouseButtonPressType PressedButton)
        {
        }

        public void MouseMove(System.Drawing.Point MousePt)
        {
        }
        #endregion

        /// <summary>
        /// Takes integer pixel sizes and forwards them to ResizeWindow, which is what sets
        /// IsInitalized.
        /// </summary>
        public void Initailize(int Width, int Height)
        {
            ResizeWindow(Width, Height);
        }

        /// <summary>
        /// The screen size and the grid corners are filled in only here, so GetWorldCoordinates and
        /// the grid depend on at least one call.
        /// </summary>
        public void ResizeWindow(float NewWidth, float NewHeight)
        {
            ScreenWidth = NewWidth;
            ScreenHeight = NewHeight;

            CalculateOpenGLViewProjection();
            _IsInitalized = true;

            if (CurrentCrossHair != null)
                CurrentCrossHair.ResizeWindow((int)NewWidth, (int)NewHeight);
        }

        /// <summary>
        /// Projection is applied after view, so a world point is first moved into camera space and
        /// then projected.
        /// </summary>
        private void Calculate_HTotal()
        {
            _HTotal = HProj * HView;
            Is_HTotal_Calced = true;
        }

        public void CalculateOpenGLViewProjection()
        {
            // A zero height would divide by zero in the aspect, and a zero width by the aspect
            // below, for example from a minimized window.
            if (ScreenHeight <= 0)
                ScreenHeight = 1;
            if (ScreenWidth <= 0)
                ScreenWidth = 1;

            // Example: a 640x480 camera cube (ratio 1.333) in a 1920x1080 window (aspect 1.778)
            // keeps height 480 and widens to 480 * 1.778 = 853.3. In an 800x800 window (aspect 1)
            // it keeps width 640 and grows height to 640 / 1 = 640. Either way the whole camera
            // cube stays visible.
            ScreenAspect = ScreenWidth / ScreenHeight;
            float BaseAspectRatio = CameraCubeWidth / CameraCubeHieght;

            float ViewWidth = CameraCubeWidth;
            float ViewHeight = CameraCubeHieght;

            if (ScreenAspect > BaseAspectRatio)
            {
                ViewWidth = CameraCubeHieght * ScreenAspect;
            }
            else
            {
                ViewHeight = CameraCubeWidth / ScreenAspect;
            }

            BaseAspectRatio = ViewWidth / ViewHeight;

            // Edges of the visible rectangle in world units, centered on the camera location; they
            // feed only the grid corners.
            float Left = Location._X - (ViewWidth / 2.0f);
            float Right = Location._X + (ViewWidth / 2.0f);
            float Bottom = Location._Y - (ViewHeight / 2.0f);
            float Top = Location._Y + (ViewHeight / 2.0f);

            // This writes the backing field directly, so the stale flag is reset by hand on the
            // next line. HView already moves Location to the origin, so the bounds given here are
            // relative to it; the grid corners below stay in world coordinates.
            _HProj = AGE_Matrix_44.HOrtho(-(ViewWidth / 2.0f), ViewWidth / 2.0f, ViewHeight / 2.0f, -(ViewHeight / 2.0f), 0, WorldCubeDepth);
            Is_HTotal_Calced = false;

            // Example: Location.Z 10 and world depth 100 put the grid at Z = 10 - 99 = -89, one
            // unit short of the far plane at Z = -90.
            UpLeftScreenCorner.X = Left;
            UpLeftScreenCorner.Y = Top;
            // The grid is placed one unit in front of the far plane, as seen from the camera, so
            // it falls inside the depth range.
            UpLeftScreenCorner.Z = Location._Z - (WorldCubeDepth - 1);

            LowRightScreenCorner.X = Right;
            LowRightScreenCorner.Y = Bottom;
            LowRightScreenCorner.Z = Location._Z - (WorldCubeDepth - 1);
        }

        /// <summary>
        /// Converts a window pixel back through the inverse of HTotal, and ScreenCoord.Z is used
        /// unchanged as the normalized depth. Example: in a 641-pixel-wide window, pixel x = 320
        /// gives 2 * 320 / 640 - 1 = 0, the horizontal center.
        /// </summary>
        public AGE_Vector3Df GetWorldCoordinates(AGE_Vector3Df ScreenCoord)
        {
            AGE_Vector3Df ScreenPosition = new AGE_Vector3Df();

            // Maps pixels to normalized device coordinates in [-1,1]: pixel x = 0 is the left
            // edge (-1) and pixel y = 0, counted down, the top edge (+1).
            ScreenPosition.X = (2.0f * ScreenCoord.X) / (ScreenWidth - 1) - 1.0f;
            ScreenPosition.Y = 1.0f - (2.0f * ScreenCoord.Y) / (ScreenHeight - 1);
            ScreenPosition.Z = ScreenCoord.Z;

            return HTotal.Inverse() * ScreenPosition;
        }

        public AGE_Vector3Df GetCameraLocation()
        {
            return Location;
        }

        /// <summary>
        /// The modelview is reset to identity inside a push/pop pair, so the caller's modelview is
        /// restored before the crosshair draws.
        /// </summary>
        public void RenderOpenGL()
        {
            // Control The Grid Drawing 
            Gl.glMatrixMode(Gl.GL_MODELVIEW);
            Gl.glPushMatrix();
            Gl.glLoadIdentity();

            // Find The Width
            float Width = LowRightScreenCorner.X - UpLeftScreenCorner.X;
            // Example: MajorGridDist 1 gives minor lines every 0.2, and the line at each whole
            // number gets MajorGridColor.
            float MinorGridDist = MajorGridDist / 5.0f;

            float CurrPos = UpLeftScreenCorner.X;
            // Snaps the first line to a multiple of MinorGridDist via CEILING of the ratio, so
            // lines sit at fixed world positions as the view changes instead of at the window
            // edge.
            CurrPos = MinorGridDist * AGE_Functions.CEILING(CurrPos / (MinorGridDist));

            Gl.glLineWidth(1);

            // No lines are drawn along an axis whose visible span is not wider than one minor
            // step.
            if (Width > MinorGridDist)
            {
                Gl.glBegin(Gl.GL_LINES);
                while (CurrPos < LowRightScreenCorner.X)
                {
                    // The 0.001 tolerance absorbs the float error built up by repeatedly adding
                    // MinorGridDist.
                    if (AGE_Functions.Abs(AGE_Functions.Remainder(CurrPos, MajorGridDist)) < 0.001)
                    {
                        Gl.glColor3fv(MajorGridColor);
                    }
                    else
                    {
                        Gl.glColor3fv(MinorGridColor);
                    }

                    Gl.glVertex3f(CurrPos, UpLeftScreenCorner.Y, (UpLeftScreenCorner.Z));
                    Gl.glVertex3f(CurrPos, LowRightScreenCorner.Y, (LowRightScreenCorner.Z));
                    CurrPos += MinorGridDist;
                }
                Gl.glEnd();
            }

            float Height = (UpLeftScreenCorner.Y - LowRightScreenCorner.Y);

            // Horizontal lines run upward from the bottom edge, with the same snapping and
            // coloring as the vertical pass.
            CurrPos = LowRightScreenCorner.Y;
            CurrPos = MinorGridDist * AGE_Functions.CEILING(CurrPos / (MinorGridDist));
            if (Height > MinorGridDist)
            {
                Gl.glBegin(Gl.GL_LINES);
                while (CurrPos < UpLeftScreenCorner.Y)
                {
                    if (AGE_Functions.Abs(AGE_Functions.Remainder(CurrPos, MajorGridDist)) < 0.001)
                    {
                        Gl.glColor3fv(MajorGridColor);
                    }
                    else
                    {
                        Gl.glColor3fv(MinorGridColor);
                    }

                    Gl.glVertex3f(UpLeftScreenCorner.X, CurrPos, (UpLeftScreenCorner.Z));
                    Gl.glVertex3f(LowRightScreenCorner.X, CurrPos, (LowRightScreenCorner.Z));
                    CurrPos += MinorGridDist;
                }
                Gl.glEnd();
            }

            Gl.glPopMatrix();

            if (CurrentCrossHair != null)
                CurrentCrossHair.RenderOpenGL();
        }
    }
}
