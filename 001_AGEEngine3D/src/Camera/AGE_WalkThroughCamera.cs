/*
 * Keeps a look-at camera's view and projection matrices for OpenGL and moves it in one of three
 * ways: at once, in a straight line over a set time, or along a loaded path of camera and look-at
 * points. Setting either matrix marks the cached product stale, and HTotal rebuilds it from
 * projection and view on the next read. Project and OrthoProject derive frustum planes from a
 * horizontal angle, and CalculateOpenGLViewProjection then widens those planes to the window's
 * shape before it builds the projection. Update, called with elapsed seconds, advances a timed
 * move or a path. GetWorldCoordinates turns a screen point into world space using the live OpenGL
 * matrices and the depth buffer.
 */
using System;
using System.Collections.Generic;
using Tao.OpenGl;
using AGE_Engine3D.Math;
using System.Drawing;
using AGE_Engine3D.RenderObjects;
using AGE_Engine3D.Spatial;


namespace AGE_Engine3D.Camera
{
    public class AGE_WalkThroughCamera : ICamera
    {
        #region Camera code

        /// <summary>
        /// Assigning through this setter clears the cached-product flag, so the next HTotal read
        /// recomputes it; the constructor writes _HView directly instead.
        /// </summary>
        public AGE_Matrix_44 HView
        {
            get { return _HView; }
            set
            {
                Is_HTotal_Calced = false;
                _HView = value;
            }
        }
        
        public AGE_Matrix_44 HProj 
        {
            get { return _HProj; }
            set
            {
                Is_HTotal_Calced = false;
                _HProj = value;
            }
        }
        
        /// <summary>
        /// HTotal is computed lazily and stays cached until HView, HProj or
        /// CalculateOpenGLViewProjection clears Is_HTotal_Calced.
        /// </summary>
        public AGE_Matrix_44 HTotal
        {
            get {
                if (!Is_HTotal_Calced) Calculate_HTotal();
                return _HTotal; 
            }
        }
                
        public string CameraName { get { return Name; } set {Name = value; } }
        public string Name = "Default";
        /// <summary>
        /// False at construction, so the first HTotal read always computes.
        /// </summary>
        bool Is_HTotal_Calced = false;
		
        AGE_Matrix_44 _HView;
        AGE_Matrix_44 _HProj;
        AGE_Matrix_44 _HTotal;

        /// <summary>
        /// Window size in pixels, set by Initailize or ResizeWindow; it is zero until then, which
        /// CalculateOpenGLViewProjection treats as 1.
        /// </summary>
        float ScreenWidth;
        float ScreenHeight;
        bool _IsInitalized;
        
        public bool IsInitalized
        {
            get
            {
                return _IsInitalized;
            }
        }

        /// <summary>
        /// The defaults describe a 640 by 480 by 250 box centred on the origin; SetPlanes and
        /// CalculateOpenGLViewProjection overwrite them.
        /// </summary>
        public float NearPlane = -125f;
        public float FarPlane = 125f;
        public float Fov_Y = 45.0f;
        public float LeftPlane = -320f;
        public float RightPlane = 320f;
        public float TopPlane = 240f;
        public float BottomPlane = -240f;
        public float WorldCubeWidth =  640f;
        public float WorldCubeHieght = 480f;
        public float WorldCubeDepth = 250f;
        public float ScreenAspect = 1f;
        public bool IsOrtho = true;

        AGE_Vector3Df Location;
        AGE_Vector3Df Target;
        List<CameraPath> CameraScripts = new List<CameraPath>();
        AGE_Vector3Df Up;
        AGE_Vector3Df StartLocation, StartTarget, EndLocation, EndTarget;
        /// <summary>
        /// A MoveSeconds above zero means a timed move is running; Update sets it to zero when the
        /// move ends.
        /// </summary>
        float MoveSeconds = 0, MoveElapsed = 0;
        float PathSeconds = 0, PathElapsed = 0;
        /// <summary>
        /// The path that Update follows while its IsActive is set; it stays referenced after it
        /// ends.
        /// </summary>
        public CameraPath CurrentPath = null;
	
		/// <summary>
		/// Builds the view from the given points with a unit-length up vector. The projection
		/// starts as identity until Project, OrthoProject or ResizeWindow builds one.
		/// </summary>
		public AGE_WalkThroughCamera(string Name, AGE_Vector3Df IntialPosition, AGE_Vector3Df TargetPosition, AGE_Vector3Df UpVector)
		{
		    CameraName = Name;
		    Location = IntialPosition;
            Target = TargetPosition;
            Up = UpVector.UnitVector();

            _HView = AGE_Matrix_44.HView(ref Location,ref Target,ref Up);
            _HProj = AGE_Matrix_44.Identity();
            }
		
        /// <summary>
        /// Perspective: the half width is NearField x tan(Fov_x / 2), with Fov_x the full
        /// horizontal angle in degrees. Example: Fov_x 90, aspect 2 and NearField 1 give a right
        /// plane of 1 and a top plane of 0.5.
        /// </summary>
        public void Project(float Fov_x,float aspect,float NearField,float FarField)
		{
            SetPlanes(Fov_x, aspect, NearField, FarField, NearField, false);
        }

        /// <summary>
        /// As Project, but orthographic: the half width is FarField x tan(Fov_x / 2), so the view
        /// frames at the far plane what the same angle frames there in perspective.
        /// </summary>
        public void OrthoProject(float Fov_x, float aspect, float NearField, float FarField)
        {
            SetPlanes(Fov_x, aspect, NearField, FarField, FarField, true);
        }

        /// <summary>
        /// The planes of both projections: half the horizontal angle gives the half width at
        /// FrameDistance, the near plane for Project and the far plane for OrthoProject.
        /// </summary>
        void SetPlanes(float Fov_x,float aspect,float NearField,float FarField,float FrameDistance,bool Ortho)
		{
	       
            
            // Bad input leaves every plane and the projection unchanged, with no error: a
            // non-positive angle, aspect or near distance, or a far plane not beyond the near one.
            if(Fov_x > 0.0f && aspect > 0.0f && FarField > NearField && NearField > 0.0f)
    	    {
                // Converts the full angle in degrees to half the angle in radians.
                Fov_x = 0.5f * Fov_x * AGE_Functions.PI/180.0f;
                
                RightPlane = FrameDistance * (float)System.Math.Tan(Fov_x);
                LeftPlane = -RightPlane;
                // Height is the width divided by the aspect, so aspect means width over height.
                TopPlane = RightPlane / aspect;
                BottomPlane = -TopPlane;
                
                NearPlane = NearField;
                FarPlane = FarField;
                
                IsOrtho = Ortho;
                // Rebuilds the projection at once, which also fits these planes to the window's
                // shape.
                CalculateOpenGLViewProjection();
    	    }
        }

        #region Camera Moves and Paths

        /// <summary>
        /// Puts the camera at NewLocation at once, keeping its target.
        /// </summary>
        public void MoveCameraTo(AGE_Vector3Df NewLocation)
        {
            MoveCameraTo(NewLocation, Target);
        }

        /// <summary>
        /// Jumps at once. Any timed move or path is stopped first so that Update does not pull the
        /// camera back.
        /// </summary>
        public void MoveCameraTo(AGE_Vector3Df NewLocation, AGE_Vector3Df NewTarget)
        {
            StopMoving();
            SetView(NewLocation, NewTarget);
        }

        /// <summary>
        /// Moves location and target in a straight line to the new ones over Seconds, advanced by
        /// Update.
        /// </summary>
        public void MoveCameraTo(AGE_Vector3Df NewLocation, AGE_Vector3Df NewTarget, float Seconds)
        {
            StopMoving();
            // The move starts from where the camera is now, even if that is partway through an
            // earlier move.
            StartLocation = Location;
            StartTarget = Target;
            EndLocation = NewLocation;
            EndTarget = NewTarget;
            MoveElapsed = 0;
            MoveSeconds = Seconds;
            // A zero or negative time jumps at once; MoveSeconds is then not above zero, so Update
            // ignores the move.
            if (Seconds <= 0) SetView(NewLocation, NewTarget);
        }

        /// <summary>
        /// Advances a timed move, or else the current path.
        /// </summary>
        public void Update(float dTime)
        {
            // A running move is checked before a path, although starting either one stops the
            // other.
            if (MoveSeconds > 0)
            {
                MoveElapsed += dTime;
                // t is the fraction of the move done. Example: 0.5 s into a 2 s move gives t =
                // 0.25, a quarter of the way from start to end for both location and target.
                float t = MoveElapsed / MoveSeconds;
                // Setting t to 1 lands exactly on the end points, and clearing MoveSeconds ends
                // the move.
                if (t >= 1.0f)
                {
                    t = 1.0f;
                    MoveSeconds = 0;
                }
                SetView(StartLocation + (EndLocation - StartLocation) * t, StartTarget + (EndTarget - StartTarget) * t);
            }
            else if (CurrentPath != null && CurrentPath.IsActive)
            {
                PathElapsed += dTime;
                // Paths are sampled by the same 0-to-1 fraction. Once it reaches 1, the path is
                // marked inactive and this last view is still set.
                float t = PathElapsed / PathSeconds;
                if (t >= 1.0f) CurrentPath.IsActive = false;
                SetView(CurrentPath.CamerLocations.GetLocationAsFunctionOf(t), CurrentPath.LookAtLocations.GetLocationAsFunctionOf(t));
            }
        }

        /// <summary>
        /// Reads a path file from the resource folders: one point a line, camera x y z then look-at
        /// x y z. The path is named as the file.
        /// </summary>
        public bool LoadPath(string FileName)
        {
            // Each folder is tried in order as a plain string prefix to FileName, so it must end
            // with its own separator. The first folder that has the file wins.
            foreach (string Folder in ResourceManager.ResourcePath)
            {
                if (!System.IO.File.Exists(Folder + FileName)) continue;

                CameraPath NewPath = new CameraPath(FileName, "");
                NewPath.CamerLocations = new AGE_Path(FileName + ":Camera");
                NewPath.LookAtLocations = new AGE_Path(FileName + ":LookAt");
                foreach (string Line in System.IO.File.ReadAllLines(Folder + FileName))
                {
                    // Spaces and tabs both separate values, and a run of them counts as one.
                    string[] Values = Line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    // Lines with fewer than six values, such as blank lines, are skipped; values
                    // past the sixth are parsed but not used.
                    if (Values.Length < 6) continue;
                    // The invariant culture makes a dot the decimal mark whatever the system
                    // locale; a value that is not a number throws out of LoadPath.
                    float[] V = Array.ConvertAll(Values, s => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture));
                    NewPath.CamerLocations.AddPoint(new AGE_Vector3Df(V[0], V[1], V[2]));
                    NewPath.LookAtLocations.AddPoint(new AGE_Vector3Df(V[3], V[4], V[5]));
                }
                // The path is stored even if no line had six values. Loading the same file twice
                // adds a second entry with the same name, and UsePath finds the first.
                CameraScripts.Add(NewPath);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs a loaded path over Seconds; it stays IsActive until its time is up.
        /// </summary>
        public void UsePath(string Name, float Seconds)
        {
            // Paths are matched by exact name, which is FileName as it was passed to LoadPath. An
            // unknown name does nothing and leaves any current motion running.
            CameraPath Found = CameraScripts.Find(P => P.MyName == Name);
            if (Found == null) return;
            StopMoving();
            CurrentPath = Found;
            CurrentPath.IsActive = true;
            PathSeconds = Seconds;
            PathElapsed = 0;
            // Jumps to the path's start at once, before any Update.
            SetView(CurrentPath.CamerLocations.GetLocationAsFunctionOf(0), CurrentPath.LookAtLocations.GetLocationAsFunctionOf(0));
        }

        /// <summary>
        /// Ends both kinds of motion; the old path keeps its place in CameraScripts and can be run
        /// again.
        /// </summary>
        void StopMoving()
        {
            MoveSeconds = 0;
            if (CurrentPath != null) CurrentPath.IsActive = false;
        }

        /// <summary>
        /// Every move passes through here, and assigning HView rather than _HView marks HTotal
        /// stale.
        /// </summary>
        void SetView(AGE_Vector3Df NewLocation, AGE_Vector3Df NewTarget)
        {
            Location = NewLocation;
            Target = NewTarget;
            HView = AGE_Matrix_44.HView(ref Location, ref Target, ref Up);
        }

        #endregion

		/// <summary>
		/// Rebuilds the view with +Y as up for the current location and target. The stored Up is
		/// unchanged, so the next SetView returns to it.
		/// </summary>
		public void ResetCamera()
        {
            AGE_Vector3Df uVec = new AGE_Vector3Df(0, 1, 0);
            HView = AGE_Matrix_44.HView(ref Location, ref Target, ref uVec);
}
		
        #region Mouse Functions
	
        /// <summary>
        /// This camera accepts mouse input for ICamera and ignores it.
        /// </summary>
        public void MouseClick(Point MousePt, MouseButtonPressType PressedButton)
	    {
	    }
	
        public void MouseDoulbeClick(Point MousePt, MouseButtonPressType PressedButton)
	{
	}
	
        public void MouseDown(Point MousePt, MouseButtonPressType PressedButton)
	{
	}

        public void MouseUp(Point MousePt, MouseButtonPressType PressedButton)
	{
	}
	
        public void MouseMove(Point MousePt)
	{
	}
        #endregion        
	
        /// <summary>
        /// Records the window size without building a projection; ResizeWindow does both.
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

        /// <summary>
        /// Multiplies projection by view and keeps the result until either one changes.
        /// </summary>
        private void Calculate_HTotal()
        {
            _HTotal = _HProj * _HView;
            Is_HTotal_Calced = true;
        }

        public void CalculateOpenGLViewProjection()
        {
            // A zero height or width, as from a minimized window, is forced to 1 to avoid dividing
            // by zero, here or by a zero aspect below.
            if (ScreenHeight <= 0) ScreenHeight = 1;
            if (ScreenWidth <= 0) ScreenWidth = 1;

            // The frustum is only ever widened, never narrowed, so the whole requested region
            // stays visible whatever the window's shape.
            ScreenAspect = ScreenWidth / ScreenHeight;
            WorldCubeWidth = RightPlane - LeftPlane;
            WorldCubeHieght = TopPlane - BottomPlane;
            float WorldAspect = WorldCubeWidth / WorldCubeHieght;

            float ModelCenterX = WorldCubeWidth / 2 + LeftPlane;
            float ModelCenterY = WorldCubeHieght / 2 + BottomPlane;

            float NewWorldWidth = RightPlane - LeftPlane;
            float NewWorldHieght = TopPlane - BottomPlane;

            // Example: planes of ±320 by ±240 (aspect 4/3) on an 800 by 450 window (aspect about
            // 1.78) keep height 480 and widen to about 853. On a 600 by 600 window the width stays
            // 640 and the height grows to 640.
            if (ScreenAspect > WorldAspect)
            {
                NewWorldWidth = WorldCubeHieght * ScreenAspect;
            }
            else
            {
                NewWorldHieght = WorldCubeWidth / ScreenAspect;
            }

            WorldAspect = NewWorldWidth / NewWorldHieght;

            // The new planes keep the original centre, so an off-centre frustum stays off-centre.
            float NewLeftPlane = ModelCenterX - NewWorldWidth / 2;
            float NewRightPlane = ModelCenterX + NewWorldWidth / 2;
            float NewBottomPlane = ModelCenterY - NewWorldHieght / 2;
            float NewTopPlane = ModelCenterY + NewWorldHieght / 2;

            if (IsOrtho)
            {
                _HProj = AGE_Matrix_44.HOrtho(NewLeftPlane, NewRightPlane, NewTopPlane, NewBottomPlane, NearPlane, FarPlane);
            }
            else
            {
                _HProj = AGE_Matrix_44.HProjGL(NewLeftPlane, NewRightPlane, NewTopPlane, NewBottomPlane, NearPlane, FarPlane);
            }

            // _HProj was written directly, so the stale flag is cleared here instead of by the
            // HProj setter.
            Is_HTotal_Calced = false;
        }
    
        #region ICamera Members
        
        /// <summary>
        /// Reads the viewport and matrices from current OpenGL state, not from HView or HProj. A
        /// context must be current, holding the matrices the picked frame was drawn with.
        /// </summary>
        public AGE_Vector3Df GetWorldCoordinates(AGE_Vector3Df ScreenCoord)
        {
            int[] myviewport = new int[4];
            double[] mymodelMatrix = new double[16];
            double[] myprojMatrix = new double[16];

            Gl.glGetIntegerv(Gl.GL_VIEWPORT, myviewport);

            Gl.glGetDoublev(Gl.GL_MODELVIEW_MATRIX, mymodelMatrix);
            Gl.glGetDoublev(Gl.GL_PROJECTION_MATRIX, myprojMatrix);

            // Window Y grows downward but OpenGL viewport Y grows upward, so Y is flipped against
            // the last row of the viewport.
            ScreenCoord.Y = myviewport[3] - 1 - ScreenCoord.Y;

            float[] zArray = new float[1];

            // Reads the depth buffer at that pixel and uses it as the window depth, so the Z
            // passed in is replaced and the result lies on the nearest drawn surface.
            Gl.glReadPixels((int)ScreenCoord.X, (int)ScreenCoord.Y, 1, 1, Gl.GL_DEPTH_COMPONENT, Gl.GL_FLOAT ,zArray );
            
            ScreenCoord.Z = zArray[0];
            
            double outX, outY, outZ;
            
            // gluUnProject undoes the viewport mapping and the projection and modelview transforms
            // to give the world point.
            Glu.gluUnProject(ScreenCoord.X, ScreenCoord.Y, ScreenCoord.Z, mymodelMatrix, myprojMatrix, myviewport, out outX, out outY, out outZ);
            
            return new AGE_Vector3Df((float)outX, (float)outY, (float)outZ);
        }


        #endregion
    }
        #endregion        
    
    /// <summary>
    /// Pairs a camera-position path with a look-at path under one name; the camera sets and clears
    /// IsActive while Update follows it.
    /// </summary>
    public class CameraPath
    {
        public AGE_Path CamerLocations;
        public AGE_Path LookAtLocations;
        public string MyName;
        public string MyDescription;
        public bool IsActive = false;
        bool IsInit = false;
        public CameraPath(string Name, string Description)
        {
            MyName = Name;
            MyDescription = Description;
        }
    }
}
