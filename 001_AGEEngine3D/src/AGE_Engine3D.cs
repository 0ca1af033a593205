/*
 * Runs the engine's rendering and input plumbing on Windows Forms with OpenGL through the Tao
 * bindings. SceneGraph holds static render state: screen size, the camera, world objects and HUD
 * objects. Its RenderScence call clears the buffers, loads the camera's matrix as the projection
 * and draws that state. OpenGLControl embeds a GL surface in a form, runs one simulation step per
 * paint, and forwards mouse, key and resize input to a static BaseSimulation. OpenGLViewWindow
 * instead builds its own WGL device and rendering context for a standalone window, and its static
 * Run pumps messages and steps the simulation until IsDone. In Run, F1 tears the window down and
 * rebuilds it in the other display mode, and Escape ends the loop.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Tao.OpenGl;
using Tao.Platform.Windows;

using AGE_Engine3D;
using AGE_Engine3D.Camera;
using AGE_Engine3D.Spatial;
using AGE_Engine3D.RenderObjects;
using AGE_Engine3D.Math;

namespace AGE_Engine3D
{
    /// <summary>
    /// Static scene state shared by the whole process; callers fill the lists and set the camera,
    /// and a GL context must be current on the calling thread before RenderScence or ResizeWindow
    /// is called.
    /// </summary>
    public static class SceneGraph
    {
        /// <summary>
        /// Drawn in list order each frame, and an entry is drawn only while its IsVisable is true.
        /// </summary>
        public static List<ISpatialNode> WorldObjectList = new List<ISpatialNode>();
        /// <summary>
        /// Drawn after every world object on each frame, with no visibility check, so they land on
        /// top of the scene in draw order.
        /// </summary>
        public static List<IRenderOpenGL> HUDObjects = new List<IRenderOpenGL>();

        /// <summary>
        /// Both sizes start at 0 and are only updated by ResizeWindow, so a camera initialized
        /// before any resize receives 0 by 0.
        /// </summary>
        public static float ScreenHeight = 0.0f;
        public static float ScreenWidth = 0.0f;

        /// <summary>
        /// Left null until a caller sets it; RenderScence then creates a default camera on its
        /// first frame.
        /// </summary>
        public static ICamera CurrentCamera = null;

        public static Boolean RenderLights = false;
        public static Boolean IsShadowed = false;

        /// <summary>
        /// Each frame clears, sets the projection from CurrentCamera, resets the modelview, draws
        /// the world then HUD lists, and blocks in glFinish before returning.
        /// </summary>
        public static void RenderScence()
        {
            lock (new Object())
            {
                // Both color and depth are cleared so no pixels or depth values from the previous
                // frame affect this one.
                Gl.glClear(Gl.GL_COLOR_BUFFER_BIT | Gl.GL_DEPTH_BUFFER_BIT);

                if (SceneGraph.IsShadowed && SceneGraph.RenderLights) // do shadow algorithim
                {
                }
                else  // do not shadow the scene
                {
                }

                // With no camera set, a static camera at (0, -25, 0) aimed at the origin with +Z
                // as up (+Y is its view direction) is made once and kept for later frames.
                if (CurrentCamera == null)
                {
                    CurrentCamera = new AGE_StaticCamera("Default", new AGE_Vector3Df(0, -25, 0), new AGE_Vector3Df(0, 0, 0), new AGE_Vector3Df(0, 0, 1));
                }


                // A camera that has not been initialized gets the stored screen size first, so its
                // matrix is built for the current window before it is read below.
                if (!CurrentCamera.IsInitalized)
                    CurrentCamera.ResizeWindow(ScreenWidth, ScreenHeight);

                Gl.glMatrixMode(Gl.GL_PROJECTION);
                Gl.glLoadIdentity();
                // glLoadMatrixf takes 16 floats in column-major order, so GetListValues must lay
                // HTotal out that way for the projection to come out right.
                Gl.glLoadMatrixf(CurrentCamera.HTotal.GetListValues());

                Gl.glMatrixMode(Gl.GL_MODELVIEW);
                // The modelview starts from identity each frame, so the first object drawn does
                // not inherit transforms left by the previous frame.
                Gl.glLoadIdentity();

                // Now Render Scene Objects
                foreach (ISpatialNode itr in WorldObjectList)
                {
                    if (itr.IsVisable) itr.RenderOpenGL();
                }

                foreach (IRenderOpenGL itr in HUDObjects)
                {
                    itr.RenderOpenGL();
                }

                // glFinish waits until every queued GL command has completed, so the frame is
                // fully drawn when the caller goes on to swap buffers.
                Gl.glFinish();
            }
        }

        public static Boolean SortScene()
        {

            return true;
        }


        public static Boolean CullScene()
        {


            return true;
        }

        /// <summary>
        /// Stores the new size, sets the viewport to cover the whole area from the lower-left
        /// corner, and passes the size on to the camera if one is set. With no camera, the stored
        /// size is what the default camera receives when RenderScence creates it.
        /// </summary>
        public static void ResizeWindow(int NewWidth, int NewHeight)
        {
            ScreenHeight = NewHeight;
            ScreenWidth = NewWidth;

            Gl.glViewport(0, 0, NewWidth, NewHeight);
            if (CurrentCamera != null)
                CurrentCamera.ResizeWindow(ScreenWidth, ScreenHeight);
        }
    }
    /// <summary>
    /// Hosts GL rendering inside a form as a SimpleOpenGlControl. Load creates the context and
    /// wires the mouse, paint calls Plot, and every input handler writes into, or calls, the static
    /// simulation set by LoadSimulation.
    /// </summary>
    public class OpenGLControl : SimpleOpenGlControl
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Device context of this control's window, taken in Load and handed to ResourceManager.
        /// </summary>
        public IntPtr hDC = IntPtr.Zero;



        /// <summary>
        /// Static, so every OpenGLControl instance shares one simulation, and calling
        /// LoadSimulation on any instance replaces it for all of them.
        /// </summary>
        static BaseSimulation SimulationApplication = null;
        /// <summary>
        /// Holds the array that KeyboardKeys returned when LoadSimulation ran; it stays null before
        /// that, and then the key handlers do nothing.
        /// </summary>
        static Boolean[] keys = null;
        public MouseControl mouseControl = null;
        /// <summary>
        /// Last mouse location seen by any mouse handler. MouseHover reads it because that event
        /// carries no position.
        /// </summary>
        public Point CurrentPosition;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.AutoScaleDimensions = new System.Drawing.SizeF(8, 16);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "OpenGLControl";
            this.Size = new System.Drawing.Size(497, 334);
            this.Load += this.OpenGLControl_Load;
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.OpenGLControl_Paint);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OpenGLControl_KeyUp);
            this.Resize += new System.EventHandler(this.OpenGLControl_Resize);
            this.MouseHover += new System.EventHandler(this.OpenGLControl_MouseHover);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OpenGLControl_KeyDown);
            this.ResumeLayout(false);
            
        }

        public OpenGLControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// GL setup happens here rather than in the constructor because it needs the window handle.
        /// InitializeContexts creates the context, and the two clear-and-swap pairs leave both the
        /// front and back buffers cleared before the first real frame.
        /// </summary>
        void OpenGLControl_Load(object sender, EventArgs e)
        {
            InitializeContexts();

            hDC = User.GetDC(this.Handle);

            Gl.glClear(Gl.GL_COLOR_BUFFER_BIT | Gl.GL_DEPTH_BUFFER_BIT);
            SwapBuffers();
            Gl.glClear(Gl.GL_COLOR_BUFFER_BIT | Gl.GL_DEPTH_BUFFER_BIT);
            SwapBuffers();

            // ResourceManager is given this control's device context, after the context already
            // exists.
            ResourceManager.Initialize(hDC);

            // MouseControl turns the control's input into the button-specific events subscribed
            // here; each handler below is bound to exactly one of them.
            mouseControl = new MouseControl(this);
            mouseControl.MouseMove +=OnMouseMove;
            mouseControl.LeftMouseDown+=OnLeftMouseDown;
            mouseControl.LeftMouseUp+=OnLeftMouseUp;
            mouseControl.LeftMouseClick+=OnLeftMouseClick;
            mouseControl.LeftMouseDoubleClick += OnLeftMouseDoubleClick; 
            mouseControl.RightMouseDown+=OnRightMouseDown;
            mouseControl.RightMouseUp+=OnRightMouseUp;
            mouseControl.RightMouseClick+=OnRightMouseClick;
            mouseControl.RightMouseDoubleClick += OnRightMouseDoubleClick;
            mouseControl.MiddleMouseDown+=OnMiddleMouseDown;
            mouseControl.MiddleMouseUp+=OnMiddleMouseUp;
            mouseControl.MiddleMouseClick+=OnMiddleMouseClick;
            mouseControl.MiddleMouseDoubleClick+=OnMiddleMouseDoubleClick;
        
        }

        /// <summary>
        /// With a simulation loaded, its ProcessStep renders the frame; without one, the screen is
        /// only cleared. The buffers are swapped in both cases, so a paint always presents
        /// something.
        /// </summary>
        public void Plot()
        {
            if (SimulationApplication != null)
            {
                SimulationApplication.ProcessStep();
            }
            else
            {
                Gl.glClear(Gl.GL_COLOR_BUFFER_BIT | Gl.GL_DEPTH_BUFFER_BIT);      // Clear The Screen And The Depth Buffer
            }

            SwapBuffers();
        }

        /// <summary>
        /// NewSimulation must not be null because it is dereferenced at once. It is told it renders
        /// through OpenGL, gets the control's current size, and the shared key array is switched to
        /// its KeyboardKeys.
        /// </summary>
        public void LoadSimulation(BaseSimulation NewSimulation)
        {
            SimulationApplication = NewSimulation;
            SimulationApplication.IsOpenGL = true;
            SimulationApplication.ResizeScreen(this.Width, this.Height);
            keys = SimulationApplication.KeyboardKeys;
        }

        /// <summary>
        /// Activated and Deactivate only toggle IsActive on the simulation and do nothing while
        /// none is loaded.
        /// </summary>
        public void Activated()
        {
            if (SimulationApplication != null)
                SimulationApplication.IsActive = true;
        }

        public void Deactivate()
        {
            if (SimulationApplication != null)
                SimulationApplication.IsActive = false;
        }
        /// <summary>
        /// Every mouse handler follows the same pattern: it records the location in CurrentPosition
        /// and then forwards it, with the button type, only when a simulation is loaded.
        /// </summary>
        public void OnMouseMove(object sender, MouseEventArgs e)
        {
            CurrentPosition = e.Location;
            if (SimulationApplication != null)
                SimulationApplication.MouseMove(e.Location);
        }
        public void OnLeftMouseDown(object sender, MouseEventArgs e)
        {
            CurrentPosition = e.Location;
            if (SimulationApplication != null)
                SimulationApplication.MouseDown(e.Location, MouseButtonPressType.LEFTBUTTON);
        }
        public void OnLeftMouseUp(object sender, MouseEventArgs e)
        {
            CurrentPosition = e.Location;
            if (SimulationApplication != null)
                SimulationApplication.MouseUp(e.Location, MouseButtonPressType.LEFTBUTTON);
        }
        public void OnLeftMouseClick(object sender, MouseEventArgs e)
        {
            CurrentPosition = e.Location;

            if (SimulationApplication != null)
                SimulationApplication.MouseClick(CurrentPosition, MouseButtonPressType.LEFTBUTTON);
        }
        public void OnLeftMouseDoubleClick(object sender, MouseEventArgs e)
        {
            CurrentPosition = e.Location;

            if (SimulationApplication != null)
                SimulationApplication.MouseDoulbeClick(CurrentPosition, MouseButtonPressType.LEFTBUTTON);
        }
        private void OnRightMouseDown(object sender, MouseEventArgs e)
        {
            CurrentPosition = e.Location;

            if (SimulationApplication != null)
                SimulationApplication.MouseDown(CurrentPosition, MouseButtonPressType.RIGHTBUTTON);
        }
        private void OnRightMouseUp(object sender, MouseEventArgs e)
        {
            CurrentPosition = e.Location;

            if (SimulationApplication != null)
                SimulationApplication.MouseUp(CurrentPosition, MouseButtonPressType.RIGHTBUTTON);
        }
        public void OnRightMouseClick(object sender, MouseEventArgs e)
        {
            CurrentPosition = e.Location;

            if (SimulationApplication != null)
                SimulationApplication.MouseClick(CurrentPosition, MouseButtonPressType.RIGHTBUTTON);
        }
        public void OnRightMouseDoubleClick(object sender, MouseEventArgs e)
        {
            CurrentPosition = e.Location;

            if (SimulationApplication != null)
                SimulationApplication.MouseDoulbeClick(CurrentPosition, MouseButtonPressType.RIGHTBUTTON);
        }
        void OnMiddleMouseDown(object sender, MouseEventArgs e)
        {
            CurrentPosition = e.Location;

            if (SimulationApplication != null)
                SimulationApplication.MouseDown(CurrentPosition, MouseButtonPressType.MIDDLEBUTTON);
        }
        void OnMiddleMouseUp(object sender, MouseEventArgs e)
        {
            CurrentPosition = e.Location;

            if (SimulationApplication != null)
                SimulationApplication.MouseUp(CurrentPosition, MouseButtonPressType.MIDDLEBUTTON);
        }
        public void OnMiddleMouseClick(object sender, MouseEventArgs e)
        {
            CurrentPosition = e.Location;

            if (SimulationApplication != null)
                SimulationApplication.MouseClick(CurrentPosition, MouseButtonPressType.MIDDLEBUTTON);
        }
        public void OnMiddleMouseDoubleClick(object sender, MouseEventArgs e)
        {
            CurrentPosition = e.Location;

            if (SimulationApplication != null)
                SimulationApplication.MouseDoulbeClick(CurrentPosition, MouseButtonPressType.MIDDLEBUTTON);
        }
        /// <summary>
        /// KeyCode, the key without its modifier bits, is used as the array index directly, so
        /// KeyboardKeys must be longer than the largest key code that can arrive.
        /// </summary>
        void OpenGLControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys pressed before LoadSimulation are dropped, because the array is still null.
            if (keys != null)
                keys[(int)e.KeyCode] = true;
        }

        void OpenGLControl_KeyUp(object sender, KeyEventArgs e)
        {
            if (keys != null)
                keys[(int)e.KeyCode] = false;
        }

        /// <summary>
        /// Passes the whole control size, not a client area, to the simulation; SceneGraph's size
        /// and viewport are not touched here.
        /// </summary>
        private void OpenGLControl_Resize(object sender, EventArgs e)
        {
            if (SimulationApplication != null)
            {
                SimulationApplication.ResizeScreen(this.Width, this.Height);
            }
        }

        /// <summary>
        /// Each paint message runs one full simulation step and a buffer swap through Plot.
        /// </summary>
        private void OpenGLControl_Paint(object sender, PaintEventArgs e)
        {
            Plot();
        }

        void OpenGLControl_MouseHover(object sender, EventArgs e)
        {
            if (SimulationApplication != null)
                SimulationApplication.MouseHover(CurrentPosition);
        }
    }  
    /// <summary>
    /// A standalone GL window driven by the static Run loop. All context state is static, so only
    /// one such window exists at a time, and the instance handlers reach the simulation through
    /// static fields.
    /// </summary>
    public class OpenGLViewWindow : Form
    {
        #region AGE_Engine3D Native Run command
        /// <summary>
        /// Holds the array Run takes from KeyboardKeys; the key handlers write into it, and Run
        /// reads F1 and Escape from it.
        /// </summary>
        private static bool[] keys = null;							// Array Used For The Keyboard Routine
        /// <summary>
        /// Current display mode. F1 flips it, KillGLWindow uses it to decide whether to restore the
        /// desktop mode, and Form_Resize uses it to pick which size to report.
        /// </summary>
        private static bool fullscreen = false;
        private static IntPtr hDC = IntPtr.Zero;							// Private GDI Device Context
        private static IntPtr hRC = IntPtr.Zero;							// Permanent Rendering Context
        /// <summary>
        /// The window currently on screen; it is null between KillGLWindow and the next
        /// CreateGLWindow, and Run only steps the simulation while it is set.
        /// </summary>
        private static Form form;  // Form Handle
        private static BaseSimulation SimulationApplication = null;

        MouseControl mouseControl = null;

        /// <summary>
        /// AllPaintingInWmPaint, Opaque and UserPaint stop WinForms from erasing the background, so
        /// GDI does not paint over GL output. ResizeRedraw repaints the window on each resize.
        /// </summary>
        public OpenGLViewWindow()
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.Opaque, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.Activated += new EventHandler(Form_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Form_Closing);
            this.Deactivate += new EventHandler(this.Form_Deactivate);
            this.KeyDown += new KeyEventHandler(Form_KeyDown);
            this.KeyUp += new KeyEventHandler(Form_KeyUp);
            this.Resize += new EventHandler(Form_Resize);


            mouseControl = new MouseControl(this);
            mouseControl.MouseMove+=OnMouseMove;
            mouseControl.LeftMouseDown+=OnLeftMouseDown;
            mouseControl.LeftMouseUp+=OnLeftMouseUp;
            mouseControl.LeftMouseClick+=OnLeftMouseClick;
            mouseControl.LeftMouseDoubleClick += OnLeftMouseDoubleClick;
            mouseControl.RightMouseDown += OnRightMouseDown;
            mouseControl.RightMouseUp += OnRightMouseUp;
            mouseControl.RightMouseClick += OnRightMouseClick;
            mouseControl.RightMouseDoubleClick += OnRightMouseDoubleClick;
            mouseControl.MiddleMouseDown += OnMiddleMouseDown;
            mouseControl.MiddleMouseUp += OnMiddleMouseUp;
            mouseControl.MiddleMouseClick += OnMiddleMouseClick;
            mouseControl.MiddleMouseDoubleClick += OnMiddleMouseDoubleClick;
        }

        /// <summary>
        /// CreateParams hands out a new copy on each read, so the class styles are added to the
        /// copy that the handle is created from. They ask for a full redraw on resize and for a
        /// private DC, which the GL context needs so it keeps a stable device context.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams Params = base.CreateParams;
                Params.ClassStyle |= Win32.CS_HREDRAW | Win32.CS_VREDRAW | Win32.CS_OWNDC;
                return Params;
            }
        }

        /// <summary>
        /// Title, Width, Height, Depth are passed to CreateGLWindow in that order, as its title,
        /// width, height and bits. NewSimApp must not be null.
        /// </summary>
        public static void Run(string Title, int Width, int Height, int Depth, bool IsFullScreeen, BaseSimulation NewSimApp)
        {
            // SimulationApplication and keys are set before any window exists, so the form's event
            // handlers can dereference them without null checks.
            fullscreen = IsFullScreeen;
            SimulationApplication = NewSimApp;
            SimulationApplication.IsOpenGL = true;
            keys = SimulationApplication.KeyboardKeys;

            // If the first window cannot be built, Run returns before the loop and never steps the
            // simulation.
            if (!CreateGLWindow(Title, Width, Height, Depth, fullscreen))
            {
                return;
            }
            else
            {
                while (SimulationApplication.IsDone != true)
                {
                    // DoEvents dispatches pending window messages on this thread, so the key,
                    // mouse, resize and closing handlers run between simulation steps rather than
                    // during them.
                    Application.DoEvents();

                    if (form != null)
                    {
                        SimulationApplication.ProcessStep();
                        // The simulation decides through IsSwapBuffer whether a step produced a
                        // frame to present.
                        if (SimulationApplication.IsSwapBuffer)
                            Gdi.SwapBuffers(hDC);
                    }

                    if (keys[(short)System.Windows.Forms.Keys.F1])							// Is F1 Being Pressed?
                    {
                        // The key is cleared before acting, so one held press toggles the mode
                        // only once.
                        keys[(short)System.Windows.Forms.Keys.F1] = false;					// If So Make Key FALSE
                        KillGLWindow();								// Kill Our Current Window
                        fullscreen = !fullscreen;				// Toggle Fullscreen / Windowed Mode
                        // Recreate Our OpenGL Window
                        if (!CreateGLWindow(Title, Width, Height, Depth, fullscreen))
                        {
                            // Exit
                            return;
                        }
                        // KillGLWindow closes the old form, and its Closing handler sets IsDone to
                        // true, so IsDone is reset here or the loop would end right after the
                        // rebuild.
                        SimulationApplication.Initialize = false;  // Reload Gl resourse and Data
                        SimulationApplication.IsDone = false;
                    }

                    if (keys[(short)System.Windows.Forms.Keys.Escape])							// Is Escape Being Pressed?
                    {
                        // The loop ends at its next check, and the shutdown below releases the
                        // context and restores the display.
                        SimulationApplication.IsDone = true;  // Leave Message Pump
                    }

                }
                // Shutdown
                KillGLWindow();
            }
        }

        /// <summary>
        /// Builds the window in a fixed order: display mode, form, pixel format, rendering context,
        /// then GL state and resources. Any failure after the form exists calls KillGLWindow to
        /// undo what was done, shows a message, and returns false.
        /// </summary>
        private static bool CreateGLWindow(string title, int width, int height, int bits, bool fullscreenflag)
        {
            fullscreen = fullscreenflag;

            form = null;

            // A full collection, followed by SetProcessWorkingSetSize with -1 for both limits,
            // asks Windows to trim the process working set before the new window is built.
            GC.Collect();
            Kernel.SetProcessWorkingSetSize(System.Diagnostics.Process.GetCurrentProcess().Handle, -1, -1);

            //PixelFormat
            int pixelFormat;

            
            if (fullscreen == true)							// Attempt Fullscreen Mode?
            {
                Gdi.DEVMODE dmScreenSettings = new Gdi.DEVMODE();
                // DEVMODE must carry its own size, and dmFields marks which members
                // ChangeDisplaySettings should read; here those are the bit depth, width and
                // height.
                dmScreenSettings.dmSize = (Int16)Marshal.SizeOf(dmScreenSettings);
                dmScreenSettings.dmPelsWidth = width;
                dmScreenSettings.dmPelsHeight = height;
                dmScreenSettings.dmBitsPerPel = bits;					// Color Bits Per Pixel
                dmScreenSettings.dmFields = Gdi.DM_BITSPERPEL | Gdi.DM_PELSWIDTH | Gdi.DM_PELSHEIGHT;

                // Try To Set Selected Mode And Get Results.  NOTE: CDS_FULLSCREEN Gets Rid Of Start Bar.
                if (User.ChangeDisplaySettings(ref dmScreenSettings, User.CDS_FULLSCREEN) != User.DISP_CHANGE_SUCCESSFUL)
                {
                    // If The Mode Fails, Offer Two Options.  Quit Or Use Windowed Mode.
                    if (MessageBox.Show("The Requested Fullscreen Mode Is Not Supported By\nYour Video Card.  Use Windowed Mode Instead?", "NeHe GL",
                         MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                    {
                        // Creation then goes on as a windowed build with the same width and
                        // height.
                        fullscreen = false;		// Windowed Mode Selected.  Fullscreen = FALSE
                    }
                    else
                    {
                        // Pop Up A Message Box Letting User Know The Program Is Closing.
                        MessageBox.Show("Program Will Now Close.", "ERROR",
                             MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return false;
                    }
                }
            }
            
            form = new OpenGLViewWindow();
            
            if (fullscreen == true)							// Are We Still In Fullscreen Mode?
            {
                // A full-screen window has no border and hides the cursor; the windowed path shows
                // the cursor again in case an earlier full-screen build hid it.
                form.FormBorderStyle = FormBorderStyle.None;
                Cursor.Hide();
            }
            else
            {
                form.FormBorderStyle = FormBorderStyle.Sizable;
                Cursor.Show();
            }

            form.Width = width;
            form.Height = height;
            form.Text = title;


            Gdi.PIXELFORMATDESCRIPTOR pfd = new Gdi.PIXELFORMATDESCRIPTOR();
            pfd.nSize = (Int16)Marshal.SizeOf(pfd);
            pfd.nVersion = 1;
            // The format must draw to a window, support OpenGL and be double buffered; Run and the
            // control present frames through SwapBuffers, which needs the back buffer.
            pfd.dwFlags = Gdi.PFD_DRAW_TO_WINDOW | Gdi.PFD_SUPPORT_OPENGL | Gdi.PFD_DOUBLEBUFFER;
            pfd.iPixelType = (byte)Gdi.PFD_TYPE_RGBA;
            pfd.cColorBits = (byte)bits;
            // Zero channel, accumulation and stencil sizes leave those choices to the driver; only
            // the overall color depth is requested.
            pfd.cRedBits = 0;
            pfd.cRedShift = 0;
            pfd.cGreenBits = 0;
            pfd.cGreenShift = 0;
            pfd.cBlueBits = 0;
            pfd.cBlueShift = 0;
            pfd.cAlphaBits = 0;
            pfd.cAlphaShift = 0;
            pfd.cAccumBits = 0;
            pfd.cAccumRedBits = 0;
            pfd.cAccumGreenBits = 0;
            pfd.cAccumBlueBits = 0;
            pfd.cAccumAlphaBits = 0;
            // A 16-bit depth buffer is requested because InitGL enables depth testing, which needs
            // one.
            pfd.cDepthBits = 16;
            pfd.cStencilBits = 0;
            pfd.cAuxBuffers = 0;
            pfd.iLayerType = (byte)Gdi.PFD_MAIN_PLANE;
            pfd.bReserved = 0;
            pfd.dwLayerMask = 0;
            pfd.dwVisibleMask = 0;
            pfd.dwDamageMask = 0;

            // Did We Get A Device Context?
            hDC = User.GetDC(form.Handle);
            Console.WriteLine(hDC.ToString() + "\n");

            if (hDC == IntPtr.Zero)
            {
                KillGLWindow();								// Reset The Display
                MessageBox.Show("Can't Create A GL Device Context.", "ERROR",
                     MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;								// Return False
            }

            // Did Windows Find A Matching Pixel Format?
            pixelFormat = Gdi.ChoosePixelFormat(hDC, ref pfd);
            if (pixelFormat == 0)
            {
                KillGLWindow();								// Reset The Display
                MessageBox.Show("Can't Find A Suitable PixelFormat.", "ERROR",
                     MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;								// Return False
            }

            // Are We Able To Set The Pixel Format?
            if (!Gdi.SetPixelFormat(hDC, pixelFormat, ref pfd))
            {
                KillGLWindow();								// Reset The Display
                MessageBox.Show("Can't Set The PixelFormat.", "ERROR",
                     MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;								// Return False
            }

            // Are We Able To Get A Rendering Context?
            hRC = Wgl.wglCreateContext(hDC);
            if (hRC == IntPtr.Zero)
            {
                KillGLWindow();								// Reset The Display
                MessageBox.Show("Can't Create A GL Rendering Context.", "ERROR",
                     MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;								// Return False
            }

            // Try To Activate The Rendering Context
            if (!Wgl.wglMakeCurrent(hDC, hRC))
            {
                KillGLWindow();								// Reset The Display
                MessageBox.Show("Can't Activate The GL Rendering Context.", "ERROR",
                     MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;								// Return False
            }

            form.Show();

            // TopMost and Focus bring the new window to the front so key events reach its
            // handlers.
            form.TopMost = true;
            form.Focus();

            if (fullscreen)
            {
                Cursor.Hide();
            }

            // The simulation is told the requested size, which for a windowed form also includes
            // the border.
            SimulationApplication.ResizeScreen(width, height);

            if (!InitGL())									// Initialize Our Newly Created GL Window
            {
                KillGLWindow();								// Reset The Display
                MessageBox.Show("Initialization Failed.", "ERROR",
                     MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;								// Return False
            }
            // Resources are rebuilt against the new device context, and IsInitialize is cleared so
            // the simulation sets itself up again for the new context.
            ResourceManager.Initialize(hDC);
            SimulationApplication.IsInitialize = false;  // Force Recall of  Initialize from load resourses
            return true;									// Success
        }

        /// <summary>
        /// GL state belongs to the context it was set on, so a context rebuilt after F1 starts
        /// without this state; CreateGLWindow runs this on every build for that reason.
        /// </summary>
        private static bool InitGL()										// All Setup For OpenGL Goes Here
        {
            Gl.glShadeModel(Gl.GL_SMOOTH);							// Enable Smooth Shading
            Gl.glClearColor(0.0f, 0.0f, 0.0f, 0.5f);				// Black Background
            Gl.glClearDepth(1.0);									// Depth Buffer Setup
            Gl.glEnable(Gl.GL_DEPTH_TEST);							// Enables Depth Testing
            Gl.glDepthFunc(Gl.GL_LEQUAL);							// The Type Of Depth Testing To Do
            Gl.glHint(Gl.GL_PERSPECTIVE_CORRECTION_HINT, Gl.GL_NICEST);	// Really Nice Perspective Calculations
            return true;											// Initialization Went OK
        }

        /// <summary>
        /// Tears down in reverse order: it restores the display mode, unbinds and deletes the
        /// rendering context, releases the device context, then closes the form. Each handle is
        /// zeroed once released, so calling this again, as the failure paths can, skips what is
        /// already gone.
        /// </summary>
        private static void KillGLWindow()								// Properly Kill The Window
        {
            if (fullscreen)
            {
                // Passing no DEVMODE and no flags returns the display to the mode stored in the
                // registry.
                User.ChangeDisplaySettings(System.IntPtr.Zero, 0);		// If So Switch Back To The Desktop
                Cursor.Show();
            }

            if (hRC != IntPtr.Zero)		// Do We Have A Rendering Context?
            {
                // The context is unbound from the thread before wglDeleteContext deletes it.
                if (Wgl.wglMakeCurrent(System.IntPtr.Zero, System.IntPtr.Zero) == false)		// Are We Able To Release The DC And RC Contexts?
                {
                    MessageBox.Show("Release Of DC And RC Failed.", "SHUTDOWN ERROR",
                         MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }

                if (Wgl.wglDeleteContext(hRC) == false)		// Are We Able To Delete The RC?
                {
                    MessageBox.Show("Release Rendering Context Failed.", "SHUTDOWN ERROR",
                         MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                hRC = IntPtr.Zero;										// Set RC To NULL
            }

            if (hDC != IntPtr.Zero)
            {
                if (form != null)
                {
                    // The handle is read only on a live form, because reading Handle on a disposed
                    // control throws ObjectDisposedException.
                    if (!form.IsDisposed)
                    {
                        if (form.Handle != IntPtr.Zero)
                        {

                            if (User.ReleaseDC(form.Handle, hDC) == false)
                            {
                                MessageBox.Show("Release Device Context Failed.", "SHUTDOWN ERROR",
                                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                        }
                    }
                }
                hDC = IntPtr.Zero;										// Set DC To NULL
            }

            if (form != null)
            {
                form.Hide();
                // Close raises the Closing event, whose handler sets IsDone on the simulation.
                form.Close();
                form = null;
            }
        }
        #endregion

        private void Form_Activated(object sender, EventArgs e)
        {
            SimulationApplication.IsActive = true;
        }

        private void Form_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            SimulationApplication.IsDone = true;
        }

        private void Form_Deactivate(object sender, EventArgs e)
        {
            SimulationApplication.IsActive = false;
        }

        /// <summary>
        /// As in the control, KeyCode indexes the key array directly.
        /// </summary>
        private void Form_KeyDown(object sender, KeyEventArgs e)
        {
            keys[(int)e.KeyCode] = true;
        }

        private void Form_KeyUp(object sender, KeyEventArgs e)
        {
            keys[(int)e.KeyCode] = false;
        }
        /// <summary>
        /// The form is borderless in full screen, so its outer size is the drawable area; a
        /// windowed form reports its client area, which excludes the border and title bar. Both
        /// read the static form rather than sender.
        /// </summary>
        private void Form_Resize(object sender, EventArgs e)
        {
            int Width;
            int Height;

            if (fullscreen)
            {
                Width = form.Width;
                Height = form.Height;
            }
            else
            {
                Width = form.ClientSize.Width;
                Height = form.ClientSize.Height;
            }
            if (SimulationApplication != null)
                SimulationApplication.ResizeScreen(Width, Height);
        }
        #region Mouse Events
        /// <summary>
        /// Unlike the control's handlers, these forward the location directly without storing it,
        /// and they do not check for a missing simulation, because Run sets it first.
        /// </summary>
        public void OnMouseMove(object sender, MouseEventArgs e)
        {
            SimulationApplication.MouseMove(e.Location);
        }
        public void OnLeftMouseDown(object sender, MouseEventArgs e)
        {
            SimulationApplication.MouseDown(e.Location, MouseButtonPressType.LEFTBUTTON);
        }
        public void OnLeftMouseUp(object sender, MouseEventArgs e)
        {
            SimulationApplication.MouseUp(e.Location, MouseButtonPressType.LEFTBUTTON);
        }
        public void OnLeftMouseClick(object sender, MouseEventArgs e)
        {
            SimulationApplication.MouseClick(e.Location, MouseButtonPressType.LEFTBUTTON);

        }
        public void OnLeftMouseDoubleClick(object sender, MouseEventArgs e)
        {
            SimulationApplication.MouseDoulbeClick(e.Location, MouseButtonPressType.LEFTBUTTON);

        }
        private void OnRightMouseDown(object sender, MouseEventArgs e)
        {
            SimulationApplication.MouseDown(e.Location, MouseButtonPressType.RIGHTBUTTON);

        }
        private void OnRightMouseUp(object sender, MouseEventArgs e)
        {
            SimulationApplication.MouseUp(e.Location, MouseButtonPressType.RIGHTBUTTON);

        }
        public void OnRightMouseClick(object sender, MouseEventArgs e)
        {
            SimulationApplication.MouseClick(e.Location, MouseButtonPressType.RIGHTBUTTON);

        }
        public void OnRightMouseDoubleClick(object sender, MouseEventArgs e)
        {
            SimulationApplication.MouseDoulbeClick(e.Location, MouseButtonPressType.RIGHTBUTTON);

        }
        void OnMiddleMouseDown(object sender, MouseEventArgs e)
        {
            SimulationApplication.MouseDown(e.Location, MouseButtonPressType.MIDDLEBUTTON);

        }
        void OnMiddleMouseUp(object sender, MouseEventArgs e)
        {
            SimulationApplication.MouseUp(e.Location, MouseButtonPressType.MIDDLEBUTTON);

        }
        public void OnMiddleMouseClick(object sender, MouseEventArgs e)
        {
            SimulationApplication.MouseClick(e.Location, MouseButtonPressType.MIDDLEBUTTON);

        }
        public void OnMiddleMouseDoubleClick(object sender, MouseEventArgs e)
        {
            SimulationApplication.MouseDoulbeClick(e.Location, MouseButtonPressType.MIDDLEBUTTON);

        }
        #endregion
        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.ClientSize = new System.Drawing.Size(292, 260);
            this.Name = "GLViewWindow";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);

        }


    }
}
