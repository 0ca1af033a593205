/*
 * Provides the shared state and default behaviour for a simulation that an outside loop drives. It
 * holds run flags (active, done, swap buffer, initialized, OpenGL), exposed through properties,
 * and a 256-entry key-state array. Subclasses supply the per-frame steps and may override any of
 * the empty mouse handlers. InitializeSimulation runs InitOpenGL before it marks the simulation
 * initialized, and resizes go to SceneGraph.
 */
using Tao.OpenGl;
using System.Drawing;

namespace AGE_Engine3D
{
    public abstract class BaseSimulation : IBaseSimulation
    {
        public bool Active = false;
        public bool Done = false;
        public bool SwapBuffer = false;
        /// <summary>
        /// The array is indexed by key code; KeyboardKeys returns this same array, so writes
        /// through it change the state held here.
        /// </summary>
        public bool [] Keys = new bool[256];
        public bool Initialize = false;
        public bool OpenGLFlag = false;
        public bool IsDone
            {
                get { return Done; }
                set { Done = value; }
            }
        public bool IsActive
        {
            get { return Active; }
            set { Active = value; }
        }
        public bool IsOpenGL
        {
            get { return OpenGLFlag; }
            set { OpenGLFlag = value; }
        }
        public bool IsSwapBuffer
        {
            // The property is read-only; only the public SwapBuffer field can change this value.
            get { return SwapBuffer; }
        }
        public bool IsInitialize
        {
            get { return Initialize; }
            set { Initialize = value; }
        }
        public bool[] KeyboardKeys
        {
            get { return Keys; }
        }

        public long FrameRate;
        public abstract void ProcessStep();
        public abstract void DrawGLScene();
        public abstract void UpdateInput();
        public abstract void UpdateScene();

        #region IMouseHandler Members
        public virtual void MouseClick(Point MousePt, MouseButtonPressType PressedButton)
        {
        }

        public virtual void MouseDoulbeClick(Point MousePt, MouseButtonPressType PressedButton)
        {
        }

        public virtual void MouseDown(Point MousePt, MouseButtonPressType PressedButton)
        {
        }

        public virtual void MouseUp(Point MousePt, MouseButtonPressType PressedButton)
        {
        }

        public virtual void MouseMove(Point MousePt)
        {
       }

        public virtual void MouseHover(Point MousePt)
        {
        }
        #endregion

        public bool ResizeScreen(int Width, int Height)
        {
            // The method always returns true, whatever the scene graph does with the new size.
            SceneGraph.ResizeWindow(Width, Height);
            return true;
        }

        public virtual void InitializeSimulation()
        {
            // Initialize is set only after InitOpenGL returns, so an override that skips the base
            // call must set the flag itself.
            InitOpenGL();
            Initialize = true;
        }
        public virtual void InitOpenGL()
        {
            // A current GL context is needed here; LEQUAL lets a fragment at equal depth pass, so
            // geometry drawn again at the same depth still shows.
            Gl.glShadeModel(Gl.GL_SMOOTH);
            Gl.glClearColor(0.0f, 0.5f, 1.0f, 0.25f);
            Gl.glClearDepth(1);
            Gl.glEnable(Gl.GL_DEPTH_TEST);
            Gl.glDepthFunc(Gl.GL_LEQUAL);
            Gl.glHint(Gl.GL_PERSPECTIVE_CORRECTION_HINT, Gl.GL_NICEST);
        }
    }
}
