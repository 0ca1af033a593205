/*
 * Runs a step-by-step 3D demonstration of matrix and space transforms with an office mesh, a table
 * holding three cups drawn from one glass mesh, and a walk-through camera. ProcessStep drives
 * every frame: it builds the scene once through InitializeSimulation, then calls UpdateInput,
 * UpdateScene and DrawGLScene in that order. Each spacebar press advances a SimulationState value,
 * and InitializeState applies that stage's caption, visibility, camera move or projection.
 * UpdateScene then runs whatever animation the current stage needs, growing the office walls or
 * chaining camera paths, and posts the caption and frame rate to the on-screen text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Tao.OpenGl;

using AGE_Engine3D;
using AGE_Engine3D.Spatial;
using AGE_Engine3D.Camera;
using AGE_Engine3D.Math;
using AGE_Engine3D.HUD;

using Microsoft.Samples.DirectX.UtilityToolkit;

namespace Test2_MatrixTransforms
{
    /// <summary>
    /// Stages of the demo in presentation order; UpdateInput advances by adding 1 to the value, so
    /// the declaration order is the order shown, and UNKOWN serves only as the marker that wraps
    /// back to START.
    /// </summary>
    enum SimulationState
    {
        START,
        SHOW_CUPS,
        MOVE_CAMERA_POS1,
        SHOW_ORTHO,
        SHOW_PERSPECTIVE,
        MOVE_CAMERA_POS2,
        SHOW_WALLS,
        WALKTROUGH,
        UNKOWN
    }
    class MatrixAndSpaceTransform : BaseSimulation
    {
        Profiler MyProfiler;
        /// <summary>
        /// Time between the last two UpdateScene calls, in DXTimer.GetTime units, and the timer
        /// reading taken at the previous call.
        /// </summary>
        private float dTime = 0;
        private float LastTime = 0;

        List<ISpatialNode> SceneActors = new List<ISpatialNode>();
        SimulationState MyCurrentState = SimulationState.START;
        string MyCurrentCaption = "Matrix and Space TransFormations [Press Spacebar to Begin]";
        List<string> CurrentInfo = new List<string>();

        /// <summary>
        /// When true, a plain spacebar press no longer advances the stage; Shift+Space still does.
        /// </summary>
        bool IsStateLocked = false;

        SpatialBaseContainer TheOffice = null;
        /// <summary>
        /// Z-axis scale factor for the office walls; SHOW_WALLS sets it near zero and UpdateScene
        /// grows it back to 1.
        /// </summary>
        float OfficeZScale = 1.0f;

        SpatialBaseContainer TheTable = null;
        SpatialBaseContainer TheCups = null;
        SpatialBaseContainer TheCeiling = null;

        AGE_WalkThroughCamera MyCamera = null;

        AGE_ScreenText MyScreenText = null;

        // Constructors
        public MatrixAndSpaceTransform() :
            base()
        {
            MyProfiler = new Profiler();
        }

        #region SimulationState/EventLoop Methods

        /// <summary>
        /// Applies the setup for MyCurrentState. Each stage sets only what it needs, so anything it
        /// leaves alone keeps its value from the previous stage, such as the projection in
        /// SHOW_ORTHO and SHOW_PERSPECTIVE or the ceiling in the last three stages. It dereferences
        /// TheTable, TheOffice, TheCeiling, TheCups and MyCamera, so InitializeSimulation must have
        /// created them first.
        /// </summary>
        public void InitializeState()
        {
            switch (MyCurrentState)
            {
                case SimulationState.START:
                    MyCurrentCaption = "Matrix and Space Transformations [Press Spacebar to Begin]";
                    
                    TheTable.IsVisable = true;

                    TheOffice.IsVisable = false;
                    TheCeiling.IsVisable = false;
                    TheCups.IsVisable = false;

                    MyCamera.MoveCameraTo(new AGE_Vector3Df(56.0f, 222.6852f, 6.0f), new AGE_Vector3Df(48.0f, 222.6852f, 3.0f));

                    break;
                case SimulationState.SHOW_CUPS:
                    MyCurrentCaption = "Here is one cup with three different transforms. [Press Spacebar to Continue]";
                    TheTable.IsVisable = true;
                    
                    TheOffice.IsVisable = false;
                    TheCeiling.IsVisable = false;
                    TheCups.IsVisable = true;

                    MyCamera.MoveCameraTo(new AGE_Vector3Df(56.0f, 222.6852f, 6.0f), new AGE_Vector3Df(48.0f, 222.6852f, 3.0f));

                    break;
                case SimulationState.MOVE_CAMERA_POS1:
                    MyCurrentCaption = "Now we will look at Perspective. [Press Spacebar to Continue]";
                    TheTable.IsVisable = true;

                    TheOffice.IsVisable = false;
                    TheCeiling.IsVisable = false;
                    TheCups.IsVisable = true;

                    // Moves the camera along Y from the SHOW_CUPS position (222.6852 to 230.0)
                    // while keeping X and Z, and passes no reference point.
                    MyCamera.MoveCameraTo(new AGE_Vector3Df(56.0f, 230.0f, 6.0f));

                    break;
                case SimulationState.SHOW_ORTHO:
                    MyCurrentCaption = "This is a Orthogonal Projection. The sides of the Table are parallel. [Press Spacebar to Continue]";

                    // Orthographic projection with the same aspect ratio and near/far planes (1 to
                    // 62.4338) as the perspective one, so only the projection type differs between
                    // this stage and the next.
                    MyCamera.OrthoProject(9.0f, SceneGraph.ScreenWidth / SceneGraph.ScreenHeight, 1.0f, 62.4338f);
                    break;
                case SimulationState.SHOW_PERSPECTIVE:
                    MyCurrentCaption = "This is a Perspective Projection. The sides of the Table are not parallel. [Press Spacebar to Continue]";
                    // Restores the perspective setup from InitializeSimulation; no later stage
                    // changes the projection, so this one stays in effect, including after
                    // wrapping back to START.
                    MyCamera.Project(50.0f, SceneGraph.ScreenWidth / SceneGraph.ScreenHeight, 1.0f, 62.4338f);
                    break;
                case SimulationState.MOVE_CAMERA_POS2:
                    MyCurrentCaption = "Now we will move to the Office Entrance using a Translation Transform. [Press Spacebar to Continue]";
                    TheTable.IsVisable = true;
                    
                    TheOffice.IsVisable = false;                    
                    TheCups.IsVisable = true;

                    // Moves to the camera's starting X and Y from InitializeSimulation, at height
                    // 6 instead of 5, aimed at the same point as the first two stages.
                    MyCamera.MoveCameraTo(new AGE_Vector3Df(95.7719f, 229.9174f, 6.0f), new AGE_Vector3Df(48.0f, 222.6852f, 3.0f), 1.0f);

                    break;
                case SimulationState.SHOW_WALLS:
                    MyCurrentCaption = "The wall appear using a Scaling Transform. [Press Spacebar to Continue]";
                    TheTable.IsVisable = true;

                    TheOffice.IsVisable = true;
                    TheCups.IsVisable = true;

                    MyCamera.MoveCameraTo(new AGE_Vector3Df(95.7719f, 229.9174f, 6.0f), new AGE_Vector3Df(48.0f, 222.6852f, 3.0f));

                    // Restarts the wall growth from almost flat (not exactly zero); UpdateScene
                    // raises it back to 1.
                    OfficeZScale = 0.000001f;
                    break;
                case SimulationState.WALKTROUGH:
                    MyCurrentCaption = "This is a walkthrough uses a series of Camera Translations. [Press Spacebar to Start Over]";
                    TheTable.IsVisable = true;

                    TheOffice.IsVisable = true;

                    TheCups.IsVisable = true;
                    
                    // Starts the first camera path; UpdateScene switches to Path2.txt once this
                    // one is no longer active.
                    MyCamera.UsePath("Path1.txt", 3.0f);

                    break;
            }
        }

        #endregion

        #region BaseSimulation Virtual Overrides

        /// <summary>
        /// Per-frame update: computes the frame delta, updates the camera, runs the stage animation
        /// and rebuilds the HUD text.
        /// </summary>
        public override void UpdateScene()
        {
            float CurrentTime = (float)DXTimer.GetTime();
            // On the first call LastTime is still 0, so dTime equals the whole timer reading at
            // that moment.
            dTime = CurrentTime - LastTime;
            LastTime = CurrentTime;

            MyCamera.Update(dTime);

            if (MyCurrentState == SimulationState.SHOW_WALLS)
            {
                // Grows the walls by dTime each frame. With dTime = 0.02 the scale goes 0.000001,
                // 0.020001, 0.040001 and so on, passing 1 on frame 50, where it is clamped to
                // exactly 1 and the ceiling is shown. Once clamped, this block stops running until
                // SHOW_WALLS is entered again.
                if (OfficeZScale < 1.0f)
                {
                    OfficeZScale += dTime;
                    if (OfficeZScale > 1.0f)
                    {
                        OfficeZScale = 1.0f;
                        TheCeiling.IsVisable = true;
                    }
                    // The container is reset and scaled again each frame with the running
                    // OfficeZScale, keeping X and Y at 1.
                    TheOffice.Reset_Default();
                    TheOffice.NowScale(new AGE_Vector3Df(1.0f, 1.0f, OfficeZScale));
                }
            }

            if (MyCurrentState == SimulationState.WALKTROUGH)
            {
                if (MyCamera.CurrentPath != null)
                {
                    // Chains the paths: when Path1.txt ends, Path2.txt starts. After Path2.txt
                    // ends the name no longer matches, so nothing further is started.
                    if (!MyCamera.CurrentPath.IsActive && (MyCamera.CurrentPath.MyName == "Path1.txt"))
                        MyCamera.UsePath("Path2.txt", 4.0f);
                }
            }


            // Rebuilt every frame. FrameRate is computed after the previous frame's draw, so the
            // figure shown lags by one frame.
            CurrentInfo.Clear();
            CurrentInfo.Add(MyCurrentCaption);
            CurrentInfo.Add("Frames Per Second :" + FrameRate);

            MyScreenText.AddText(CurrentInfo, new AGE_Vector3Df(0.0f, 0.0f, 0.0f));
        }

        /// <summary>
        /// Spacebar advances one stage when unlocked, and Shift+Space forces an advance even when
        /// IsStateLocked is set.
        /// </summary>
        public override void UpdateInput()
        {
            if ((Keys[(int)System.Windows.Forms.Keys.Space] && !IsStateLocked) ||
                (Keys[(int)System.Windows.Forms.Keys.Space] && Keys[(int)System.Windows.Forms.Keys.ShiftKey]))
            {
                // Adding 1 relies on the enum's declaration order. From WALKTROUGH this gives
                // UNKOWN, which the next check turns into START, so the demo loops.
                MyCurrentState += 1;
                // Clearing the key flag consumes the press, so one press gives one advance rather
                // than one per frame while the flag stays set.
                Keys[(int)System.Windows.Forms.Keys.Space] = false;
                if (MyCurrentState == SimulationState.UNKOWN) MyCurrentState = SimulationState.START;
                Console.WriteLine(MyCurrentState.ToString());
                InitializeState();
            }
            // Enter re-applies the current stage without advancing, for example restarting the
            // wall growth or a camera move. The Enter flag is not cleared here, so this repeats
            // every frame while it stays set.
            if (Keys[(int)System.Windows.Forms.Keys.Enter])
            {
                InitializeState();
            }
        }

        /// <summary>
        /// SwapBuffer is set only after the scene has been rendered, marking that this frame has
        /// something to present.
        /// </summary>
        public override void DrawGLScene()
        {
            SceneGraph.RenderScence();
            SwapBuffer = true;
        }

        /// <summary>
        /// Input runs before UpdateScene, so a stage change made by a key press takes effect in the
        /// same frame.
        /// </summary>
        public override void ProcessStep()
        {
            //Don't render untill we're ready
            if (!IsInitialize)
            {
                // Runs before any input or update, because InitializeState and UpdateScene need
                // the camera and containers it creates.
                InitializeSimulation();
            }

            if (Active && IsInitialize)
            {
                UpdateInput();
                UpdateScene();

                // Cleared before drawing, so when OpenGLFlag is false no buffer swap is requested
                // for this step.
                SwapBuffer = false;
                if (OpenGLFlag)
                {
                    DrawGLScene();
                    FrameRate = DXTimer.CalculateFrameRate();
                }
            }
        }

        /// <summary>
        /// Loads the meshes, builds the table-and-cups hierarchy, creates the camera and its paths,
        /// sets up lighting, then enters START. Each container is created only if its mesh resource
        /// loads; otherwise its field stays null.
        /// </summary>
        public override void InitializeSimulation()
        {
            base.InitializeSimulation();

            Gl.glClearColor(0.0f, 0.0f, 0.0f, 0.25f);

            // Both scene lists are emptied first so a repeated initialization does not keep
            // objects from an earlier run.
            SceneGraph.WorldObjectList.Clear();
            SceneGraph.HUDObjects.Clear();

            //Create the Office
            if (ResourceManager.LoadMeshResouse("OfficeV2.obj"))
            {
                TheOffice = new SpatialBaseContainer();
                TheOffice.Geometry = ResourceManager.GetMeshObject("OfficeV2.obj");
                SceneActors.Add(TheOffice);
                TheOffice.IsVisable = false;
            }

            //Create the Ceiling
            if (ResourceManager.LoadMeshResouse("Ceiling.obj"))
            {
                TheCeiling = new SpatialBaseContainer();
                TheCeiling.Geometry = ResourceManager.GetMeshObject("Ceiling.obj");
                SceneActors.Add(TheCeiling);
                TheOffice.IsVisable = false;
            }

            //Create The Table
            if (ResourceManager.LoadMeshResouse("Table.obj"))
            {
                TheTable = new SpatialBaseContainer();
                TheTable.Geometry = ResourceManager.GetMeshObject("Table.obj");
                SceneActors.Add(TheTable);

                // Turns the table a quarter turn (PI/2) and places it at (48.1973, 222.432, 0),
                // just below the point (48, 222.6852, 3) that the first stages aim the camera at.
                TheTable.NowRotate(0.0f, 0.0f, AGE_Functions.PI / 2.0f);
                TheTable.NowMove(new AGE_Vector3Df(48.1973f, 222.432f, 0.0f));
            }

            //Create 3 Cups on the Table
            if (ResourceManager.LoadMeshResouse("Glass.obj"))
            {
                TheCups = new SpatialBaseContainer();
                TheCups.Geometry = ResourceManager.GetMeshObject("Glass.obj");
                // Offset 3.083 along Z and then attached under the table. Together with the two
                // cups below, this draws one mesh with three different transforms, as the
                // SHOW_CUPS caption says.
                TheCups.NowMove(new AGE_Vector3Df(0.0f, 0.0f, 3.083f));
                TheTable.AddChildren(TheCups);

                SpatialBaseContainer TheMiniCup = new SpatialBaseContainer();
                // Shares the glass geometry; only the scale (1, 0.75, 2) and the +3 X offset
                // differ, and it is attached under TheCups rather than under the table.
                TheMiniCup.Geometry = TheCups.Geometry;
                TheMiniCup.NowScale(new AGE_Vector3Df(1.0f, 0.75f, 2.0f));
                TheMiniCup.NowMove(new AGE_Vector3Df(3.0f, 0.0f, 0.0f));
                TheCups.AddChildren(TheMiniCup);

                SpatialBaseContainer TheTallCup = new SpatialBaseContainer();
                TheTallCup.Geometry = TheCups.Geometry;
                // Same shared mesh with scale (1, 3, 0.5) and a -3 X offset, on the opposite side
                // from the mini cup.
                TheTallCup.NowScale(new AGE_Vector3Df(1.0f, 3.0f, 0.5f));
                TheTallCup.NowMove(new AGE_Vector3Df(-3.0f, 0.0f, 0.0f));
                TheCups.AddChildren(TheTallCup);

                // The HUD text object is created only inside this block, so the AddText call in
                // UpdateScene needs Glass.obj to have loaded.
                MyScreenText = new AGE_ScreenText();
                SceneGraph.HUDObjects.Add(MyScreenText);
                MyScreenText.CreatMatrixTransform();
            }

            AGE_Vector3Df CameraPos = new AGE_Vector3Df(95.7719f, 229.9174f, 5.0f);
            AGE_Vector3Df CameraRef = new AGE_Vector3Df(34.4021f, 218.4397f, 3.0f);

            // Unit vector from the camera position toward its reference point, reused below as the
            // spotlight direction.
            AGE_Vector3Df ViewDir = (CameraRef - CameraPos).UnitVector();

            //Create the initial camera
            MyCamera = new AGE_WalkThroughCamera("Start Camera",
                            CameraPos,
                            CameraRef,
                            new AGE_Vector3Df(0.0f, 0.0f, 1.0f));

            // Perspective with 50 as the first argument and clip planes from 1 to 62.4338. Both
            // paths are loaded now, so UsePath can later switch between them by file name.
            MyCamera.Project(50.0f, SceneGraph.ScreenWidth / SceneGraph.ScreenHeight, 1.0f, 62.4338f);
            MyCamera.LoadPath("Path1.txt");
            MyCamera.LoadPath("Path2.txt");

            // The scene graph renders from this camera, and the SceneActors list itself becomes
            // the world object list.
            SceneGraph.CurrentCamera = MyCamera;

            //Load the scene actors into the SceneManager
            SceneGraph.WorldObjectList = SceneActors;

            //Setup the lighting
            SceneGraph.RenderLights = true;
            Gl.glEnable(Gl.GL_LIGHTING);
            Gl.glEnable(Gl.GL_LIGHT0);

            //Setup the Light's properties
            float[] lightAmbient = new float[] { 0.2f, 0.2f, 0.2f, 1.0f };
            float[] lightDiffuse = new float[] { 0.8f, 0.8f, 0.8f, 1.0f };
            float[] lightSpecular = new float[] { 0.5f, 0.5f, 0.5f, 1.0f };

            Gl.glLightModelfv(Gl.GL_LIGHT_MODEL_AMBIENT, lightAmbient);
            Gl.glLightfv(Gl.GL_LIGHT0, Gl.GL_AMBIENT, lightAmbient);
            Gl.glLightfv(Gl.GL_LIGHT0, Gl.GL_DIFFUSE, lightDiffuse);
            Gl.glLightfv(Gl.GL_LIGHT0, Gl.GL_SPECULAR, lightSpecular);
            
            // With w = 1, LIGHT0 is a positional light, near the camera's start position; OpenGL
            // transforms it by the modelview matrix that is current at this call.
            float[] lightPos = new float[] { 100.0f, 230.0f, 5.0f, 1.0f };
            float[] SpotDir = new float[] { ViewDir.X, ViewDir.Y, ViewDir.Z, 1.0f };

            Gl.glLightfv(Gl.GL_LIGHT0, Gl.GL_POSITION, lightPos);
            Gl.glLightfv(Gl.GL_LIGHT0, Gl.GL_SPOT_DIRECTION, SpotDir);

            // Entering START moves the camera to the first stage's view and sets the initial
            // visibility, overriding the camera position given to the constructor.
            MyCurrentState = SimulationState.START;
            InitializeState();
        }

        #endregion
    }
}
