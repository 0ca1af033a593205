using AGE_Engine3D.Math;

namespace AGE_Engine3D.Camera
{
    /// <summary>
    /// Camera Standard Interface.
    /// </summary>
    public interface ICamera
    {
        /// <summary>
        /// Setting either matrix should invalidate the cached HTotal.
        /// </summary>
        AGE_Matrix_44 HView { get; set; }
        AGE_Matrix_44 HProj { get; set;}
        /// <summary>
        /// Homogenous Matrix rep for D and R.
        /// </summary>
        AGE_Matrix_44 HTotal { get; }
        
        /// <summary>
        /// For storing / loading has Camera been here already?
        /// </summary>
        bool IsInitalized { get; }
        
        /// <summary>
        /// Camera ID string.
        /// </summary>
        string CameraName { get; set; }
        
        /// <summary>
        /// Restores the view from the stored location and target.
        /// </summary>
        void ResetCamera(); 
        
        void MouseClick(System.Drawing.Point MousePt, MouseButtonPressType PressedButton);
        void MouseDoulbeClick(System.Drawing.Point MousePt, MouseButtonPressType PressedButton);
        void MouseDown(System.Drawing.Point MousePt, MouseButtonPressType PressedButton);
        void MouseUp(System.Drawing.Point MousePt, MouseButtonPressType PressedButton);
        void MouseMove(System.Drawing.Point MousePt);

        /// <summary>
        /// Sizes are in pixels; implementations rebuild the projection to keep the aspect.
        /// </summary>
        void ResizeWindow(float NewWidth, float NewHeight);
        
		/// <summary>
        /// ScreenCoord is x and y is + down right and z is + away from the camera.
        /// </summary>
        /// <param name="ScreenCoord"></param>
		/// <returns>X,Y are the world space x,y. Z is the z buffer value of the depth point picked.</returns>
		AGE_Vector3Df GetWorldCoordinates(AGE_Vector3Df ScreenCoord);

    }
}
