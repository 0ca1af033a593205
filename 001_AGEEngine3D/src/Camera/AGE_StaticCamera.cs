/*
 * Holds a fixed camera: a view matrix built from a position, a target and an up vector, plus a
 * projection matrix that is either orthographic or perspective. The product of projection and view
 * is cached in HTotal, and the HView and HProj setters and CalculateOpenGLViewProjection clear the
 * flag so it is rebuilt on the next read. Project sets frustum planes from a horizontal field of
 * view and switches to perspective. ResizeWindow stores the screen size and rebuilds the
 * projection so its planes match the screen aspect. GetWorldCoordinates reads the live OpenGL
 * state rather than this camera's matrices.
 */
using AGE_Engine3D.Math;
using System;
using Tao.OpenGl;

namespace AGE_Engine3D.Camera
{
    public class AGE_StaticCamera : ICamera
    {
        private AGE_Vector3Df Location;
        private AGE_Vector3Df Target;
        public string CameraName { get { return Name; } set { Name = value; } }
        public string Name =  "Default";

        private AGE_Matrix_44 _HView;

        /// <summary>
        /// Setting the view clears the cache flag, so HTotal picks up the new view on its next
        /// read.
        /// </summary>
        public AGE_Matrix_44 HView
        {
            get { return _HView; }
            set { Is_HTotal_Calced = false; _HView = value; }
        }
        private AGE_Matrix_44 _HProj;

        public AGE_Matrix_44 HProj
        {
            get { return _HProj; }
            set { Is_HTotal_Calced = false;  _HProj = value; }
        }
        private AGE_Matrix_44 _HTotal;

        public AGE_Matrix_44 HTotal
        {
            // Lazy: the product is only recomputed when a setter or a projection rebuild has
            // cleared the flag.
            get { if (!Is_HTotal_Calced) Calculate_HTotal(); return _HTotal; }
        }
        private bool Is_HTotal_Calced = false;

        /// <summary>
        /// The defaults describe an orthographic box 640 wide and 480 high, centred on the origin,
        /// spanning depth -125 to 125.
        /// </summary>
        public float NearPlane = -125;
        public float FarPlane = 125;         
        public float Fov_Y = 45;

        public float LeftPlane = (-320.0f);
        public float RightPlane = (320.0f);
        public float TopPlane = (240.0f);
        public float BottomPlane = (-240.0f);
        public float WorldCubeWidth = 640;
        public float WorldCubeHieght = 480;
        public float WorldCubeDepth = 250;

        public float ScreenAspect = 1;
        public bool IsOrtho = true;
        private float ScreenWidth;
        private float ScreenHeight;
        private bool _IsInitalized;


        public bool IsInitalized { get { return _IsInitalized; } }
        public AGE_StaticCamera(string Name, AGE_Vector3Df IntialPosition, AGE_Vector3Df TargetPosition, AGE_Vector3Df UpVector)
        {
            CameraName = Name;
            Location = IntialPosition;
            Target = TargetPosition;
            AGE_Vector3Df Up = UpVector.UnitVector();
            // Assigning through the property also clears the HTotal cache flag.
            HView = AGE_Matrix_44.HView(ref Location, ref Target, ref Up);
            // The projection stays identity until Project, ResizeWindow or
            // CalculateOpenGLViewProjection runs.
            HProj = AGE_Matrix_44.Identity();
        }

        public void Project(float Fov_x, float aspect, float NearField, float FarField)
        {
            // If any argument is out of range, the camera is left unchanged without any error.
            if ((Fov_x > 0.0) &&
              (aspect > 0.0) &&
              (FarField > NearField) &&
              (NearField > 0.0))
            {
                // This is the half angle in radians. For example, Fov_x 90, near 1 and aspect 4/3
                // give a right plane of tan(45°) = 1, left -1, top 0.75 and bottom -0.75.
                Fov_x = 0.5f * Fov_x * AGE_Functions.PI / (180.0f);
                RightPlane = NearField * (float)System.Math.Tan(Fov_x);
                LeftPlane = -RightPlane;
                TopPlane = RightPlane / aspect;
                BottomPlane = -TopPlane;
                NearPlane = NearField;
                FarPlane = FarField;
                IsOrtho = false;
                CalculateOpenGLViewProjection();
            }
        }

        public void ResetCamera()
        {
            // The view is rebuilt with +Y as up, not with the up vector given to the constructor.
            AGE_Vector3Df Up = new AGE_Vector3Df(0, 1, 0);
            HView = AGE_Matrix_44.HView(ref Location, ref Target, ref Up);
        }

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

        /// <summary>
        /// Only the size is stored here; no projection is built until ResizeWindow or Project is
        /// called.
        /// </summary>
        public void Initailize(int Width, int Height)
        {
            ScreenWidth = Width;
            ScreenHeight = Height;
            _IsInitalized = true;
        }

        public void ResizeWindow(float NewWidth, float NewHeight)
        {
            ScreenWidth = NewWidth;
            ScreenHeight = NewHeight;
            CalculateOpenGLViewProjection();
            _IsInitalized = true;
        }

        private void Calculate_HTotal()
        {
            // Multiplication order matters: projection times view.
            _HTotal = HProj * HView;
            Is_HTotal_Calced = true;
        }

        public void CalculateOpenGLViewProjection()
        {
            // calc the aspect ratio

            if (ScreenHeight <= 0) ScreenHeight = 1;
            if (ScreenWidth <= 0) ScreenWidth = 1;
            // Height and width are clamped to 1 above so a minimized window, or one not sized
            // yet, cannot divide by zero here or by a zero aspect below.
            ScreenAspect = ScreenWidth / ScreenHeight;


            // first compute the dimensions of the cube that bounds movement
      WorldCubeWidth  = RightPlane - LeftPlane;
      WorldCubeHieght = TopPlane - BottomPlane;
      // find the world aspect ratio
      float world_aspect = WorldCubeWidth/WorldCubeHieght;

      // find screen center
      float world_center_x = WorldCubeWidth/2 + LeftPlane;
      float world_center_y = WorldCubeHieght/2 + BottomPlane;

      // first try computing the projection planes based on the width
      float new_world_width  = RightPlane - LeftPlane;
      float new_world_height = TopPlane   - BottomPlane;

      // are we too wide? if so adjust width
      if (ScreenAspect > world_aspect)
      {
         // The screen is wider than the planes. For example, planes ±320 by ±240 (aspect 1.333) on
         // a 1920x1080 screen (aspect 1.778) give a width of 480 × 1.778 ≈ 853.3, while the height
         // stays 480.
         new_world_width  = WorldCubeHieght  * ScreenAspect;
      } // end if
      else
      { 
         // must be adjusting based on height
         new_world_height = WorldCubeWidth / ScreenAspect;
      } // end else
      // recompute aspect ratio
      world_aspect = new_world_width/new_world_height;
      // compute new planes and save in camera object
      float new_left_plane = world_center_x - new_world_width/2;
      float new_right_plane= world_center_x + new_world_width/2;

      float new_bot_plane  = world_center_y - new_world_height/2;
      float new_top_plane  = world_center_y + new_world_height/2;

            // The adjusted planes are kept only in locals; the stored plane fields keep their
            // unadjusted values, so every resize starts from the same box.
            if(IsOrtho)
            {
                // The setter is bypassed by writing _HProj directly, so the flag is cleared
                // explicitly at the end.
                _HProj = AGE_Matrix_44.HOrtho(new_left_plane, new_right_plane, new_top_plane, new_bot_plane, NearPlane, FarPlane);
            }
            else
            {
                _HProj = AGE_Matrix_44.HProjGL(new_left_plane, new_right_plane, new_top_plane, new_bot_plane, NearPlane, FarPlane);
            }
            Is_HTotal_Calced = false;
        }

        /// <summary>
        /// Converts Window Coordinates to World Coordinates
        /// </summary>
        /// <param name="ScreenCoord">The refrence to the vector</param>
        /// <returns>World Coordinates</returns>
        public AGE_Vector3Df GetWorldCoordinates(AGE_Vector3Df ScreenCoord)
        {
            int[] Viewport = new int[4];
            // This needs a current GL context with this camera's matrices already loaded, because
            // the results depend on whatever state OpenGL holds at the time.
            Gl.glGetIntegerv(Gl.GL_VIEWPORT, Viewport);

            double[] ModelMatrix = new double[16];// MM
            Gl.glGetDoublev(Gl.GL_MODELVIEW_MATRIX, ModelMatrix);

            double[] ProjMatrix = new double[16];//PM
            Gl.glGetDoublev(Gl.GL_PROJECTION_MATRIX, ProjMatrix);

            // Window coordinates count Y down from the top while OpenGL counts up from the bottom,
            // so Y is flipped against the last row of the viewport (Viewport[3] - 1).
            ScreenCoord.Y = Viewport[3] - 1 - ScreenCoord.Y;

            float[] depth = new float[1];
            // Reads the depth buffer value at the flipped pixel, which becomes the window Z passed
            // to unprojection.
            Gl.glReadPixels((int)ScreenCoord.X, (int)ScreenCoord.Y, 1, 1, Gl.GL_DEPTH_COMPONENT, Gl.GL_FLOAT, depth);
            ScreenCoord.Z = depth[0];
            double WorldX;
            double WorldY;
            double WorldZ;

            // Maps the window X, Y and depth back through the inverse of projection times
            // modelview.
            Glu.gluUnProject(ScreenCoord.X, ScreenCoord.Y, ScreenCoord.Z, ModelMatrix, ProjMatrix, Viewport, out WorldX, out WorldY, out WorldZ);

            return new AGE_Vector3Df((float)WorldX, (float)WorldY, (float)WorldZ);
        }
    }
}
