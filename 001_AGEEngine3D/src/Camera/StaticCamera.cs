/*
 * Holds a fixed camera's view and projection matrices and combines them on demand for rendering.
 * The constructor builds the view from a location and target with Y as up and leaves the
 * projection as identity. The projection is rebuilt only when CalculateOpenGLViewProjection runs,
 * which ResizeWindow calls but Initailize does not. Setting HView or HProj clears a flag so the
 * next read of HTotal recomputes HProj * HView. The mouse handlers and GetCameraLocation throw
 * NotSupportedException, and GetWorldCoordinates works from the live OpenGL state rather than from
 * these matrices.
 */
using System;
using Vector3Df = AGE_Engine3D.Math.AGE_Vector3Df;
using Matrix_44 = AGE_Engine3D.Math.AGE_Matrix_44;


using AGE_Engine3D.RenderObjects;
using AGE_Engine3D.Math;

using Tao.OpenGl;

namespace AGE_Engine3D.Camera
{
    public class StaticCamera : ICamera
    {
        float ScreenWidth, ScreenHeight;
        Vector3Df Location;
        Vector3Df Target;
        //very camera will have a ViewPort.
        Matrix_44 _HView;
        /// <summary>
        /// Every assignment, including those in the constructor, ResetCamera and
        /// CalculateOpenGLViewProjection, marks the cached HTotal stale.
        /// </summary>
        public Matrix_44 HView { 
            get { return _HView; }
            set
            {
                Is_HTotal_Calced = false;
                _HView = value;
            } 
        }

        Matrix_44 _HProj;
        public Matrix_44 HProj { get { return _HProj; }
            set 
            {
                Is_HTotal_Calced = false;
                _HProj = value;
            }
        }
        Matrix_44 _HTotal;
        /// <summary>
        /// Computed lazily: the product is rebuilt only on the first read after HView or HProj
        /// changed, so repeated reads cost one multiplication.
        /// </summary>
        public Matrix_44 HTotal { 
            get { 
                if (Is_HTotal_Calced == false)
                    Calculate_HTotal();
                return _HTotal;
            } 
        }
        bool Is_HTotal_Calced = false;

        public string CameraName { get { return Name; } set { Name = value; } }
        bool _IsInitalized = false;
        public bool IsInitalized { get { return _IsInitalized; } }

        public string Name = "Default";

        /// <summary>
        /// Near and far values go to both the orthographic and the perspective builder; the side
        /// planes below define the world rectangle that CalculateOpenGLViewProjection fits to the
        /// screen.
        /// </summary>
        public float NearPlane=-125.0f;
        public float FarPlane=125.0f;
        public float Fov_Y=45.0f;

        public float LeftPlane = -320.0f;
        public float RightPlane = 320.0f;
        public float TopPlane = 240f;
        public float BottomPlane = -240f;

        //Normally these last tp variables are Not Used.
        public float WorldCubeWidth = 640;
        public float WorldCubeHieght = 480;
        public float WorldCubeDepth = 250;

        //computed in CalculateOpenGLViewProjection from ScreenWidth, ScreenHeight.
        public float ScreenAspect = 1;
        //determines if Projection is Ortho or Perspective.
        public bool IsOrtho = true;
        
        public StaticCamera(string Name, Vector3Df IntialPosition, Vector3Df TargetPosition)
        {
            this.CameraName = Name;

            this.Location = IntialPosition;
            this.Target = TargetPosition;

            Vector3Df UpVector = new Vector3Df(0,1,0);
            // ResetCamera rebuilds the view from these same Location and Target fields with the
            // same up vector.
            HView = Matrix_44.HView(ref  Location, ref   Target, ref UpVector);

            // Identity until CalculateOpenGLViewProjection runs, so before that HTotal equals the
            // view matrix alone.
            HProj = Matrix_44.Identity();            
        }
        
        /// <summary>
        /// Resets Camera to initial position.
        /// </summary>
        public void ResetCamera()
        {
            Vector3Df UpVector = new Vector3Df(0, 1, 0);
            HView = Matrix_44.HView(ref Location, ref Target, ref UpVector);
        }        
        public void MouseClick(System.Drawing.Point MousePt, MouseButtonPressType PressedButton)
        {
            throw new NotSupportedException();
        }

        public void MouseDoulbeClick(System.Drawing.Point MousePt, MouseButtonPressType PressedButton)
        {
            throw new NotSupportedException();
        }

        public void MouseDown(System.Drawing.Point MousePt, MouseButtonPressType PressedButton)
        {
            throw new NotSupportedException();
        }

        public void MouseUp(System.Drawing.Point MousePt, MouseButtonPressType PressedButton)
        {
            throw new NotSupportedException();
        }

        public void MouseMove(System.Drawing.Point MousePt)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Stores the screen size and marks the camera initialized but does not rebuild the
        /// projection; ResizeWindow or CalculateOpenGLViewProjection does that.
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
            //calculate HTotal again.
            CalculateOpenGLViewProjection();
            _IsInitalized = true;
        }
        /// <summary>
        /// Operand order is projection then view; swapping them gives a different matrix because
        /// matrix products do not commute.
        /// </summary>
        private void Calculate_HTotal()
        {
            //post multiplication, Y=vMt
            _HTotal = HProj * HView;          
            Is_HTotal_Calced = true;
        }

        /// <summary>
        /// Based on NearPlane, FarPlane values, an appropriate perspective or othogonal matrix will be generated based on value of IsOrtho set.
        /// The current ScreenWidth, ScreenHeight values determine the aspect ratio of the screen.
        /// </summary>
        public void CalculateOpenGLViewProjection()
        {
            // A non-positive height is replaced by 1 and the field keeps that value, so the aspect
            // division below never divides by zero.
            if (ScreenHeight <= 0.0f) ScreenHeight = 1;

            ScreenAspect = ScreenWidth / ScreenHeight;
            WorldCubeWidth = RightPlane - LeftPlane;
            WorldCubeHieght = TopPlane - BottomPlane;            
                        
            // The world rectangle is grown along one axis, keeping its center, until its aspect
            // matches the screen, so the whole LeftPlane to RightPlane, BottomPlane to TopPlane
            // area stays visible.
            float AspectWorldArea = WorldCubeWidth / WorldCubeHieght;
            float WorldXCenter = WorldCubeWidth / 2 + LeftPlane;
            float WorldYCenter = WorldCubeHieght / 2 + BottomPlane;
            float PlaneWdith = RightPlane - LeftPlane;
            float PlaneHeight = TopPlane - BottomPlane;

            // Example with the default 640 by 480 planes (aspect 1.333) on a 1000 by 500 screen
            // (aspect 2): width becomes 480 * 2 = 960, so left and right are -480 and 480 while
            // bottom and top stay -240 and 240.
            if (ScreenAspect > AspectWorldArea)
            {
                //Too WorldCubeWidth Height is just small                
                PlaneWdith = WorldCubeHieght * ScreenAspect;
            }
            else
            {
                // Example: on a 500 by 500 screen (aspect 1), height becomes 640 / 1 = 640, giving
                // bottom -320 and top 320 with left and right unchanged.
                PlaneHeight = WorldCubeWidth / ScreenAspect;
            }

            AspectWorldArea = PlaneWdith / PlaneHeight;
            float PlaneLeft = WorldXCenter - PlaneWdith / 2f;
            float PlaneRight = WorldXCenter + PlaneWdith / 2f;
            float PlaneBottom = WorldYCenter - PlaneHeight / 2f;
            float PlaneTop = WorldYCenter + PlaneHeight / 2f;

            // Both builders take top before bottom in their argument lists.
            if (IsOrtho)
            {
                //Initialize the Projection.
                HProj = Matrix_44.HOrtho(PlaneLeft, PlaneRight, PlaneTop, PlaneBottom, this.NearPlane, this.FarPlane);
            }
            else
            {
                HProj = Matrix_44.HProjGL(PlaneLeft, PlaneRight, PlaneTop, PlaneBottom, this.NearPlane, this.FarPlane);
                 
            }

            Is_HTotal_Calced = false;                           
        }

        //This is useful when using mouse Operations.
        //Input is position in screen coordinates and world coordinates are returned.
        public Vector3Df GetWorldCoordinates(Vector3Df ScreenCoord)
        {            
            // Reads the viewport and both matrices from whatever OpenGL context is current, not
            // from HView or HProj, so it needs a current context and reflects the matrices last
            // loaded into OpenGL.
            int[] viewport = new int[4];//viewport array must contain values x, y, width, height.
            Gl.glGetIntegerv(Gl.GL_VIEWPORT, viewport);            
            double[] projectionMatrix = new double[16];
            Gl.glGetDoublev(Gl.GL_PROJECTION_MATRIX, projectionMatrix);
            double[] modelviewMatrix = new double[16];
            Gl.glGetDoublev(Gl.GL_MODELVIEW_MATRIX, modelviewMatrix);

            // Screen Y grows downward while the OpenGL viewport origin is bottom-left; with a
            // 480-pixel-high viewport, screen Y 0 becomes 480.
            ScreenCoord.Y = viewport[3]-ScreenCoord.Y;
            //Gets the depth value from frame buffer.
            float[] depth = new float[1];
                // The incoming Z is replaced by the depth buffer value at that pixel, in the
                // buffer's 0 to 1 range, so the result lands on whatever surface was drawn there.
                Gl.glReadPixels((int)ScreenCoord.X, (int)ScreenCoord.Y, 1, 1, Gl.GL_DEPTH_COMPONENT, Gl.GL_FLOAT, depth);                         
                ScreenCoord.Z= depth[0];
            double x,y,z;
            // gluUnProject inverts the viewport mapping and projection times modelview to turn
            // window x, y and depth back into object coordinates.
            Glu.gluUnProject(ScreenCoord.X, ScreenCoord.Y, ScreenCoord.Z, modelviewMatrix, projectionMatrix, viewport, out x,out y, out z);

            return new Vector3Df((float)x,(float)y, (float)z);
        }
        public Vector3Df GetCameraLocation()
        {            
            throw new NotSupportedException();
        }

    }
}
