// Stand-in for Tao on X11: a user control that owns a GLX context on its own X window.
using System;
using System.Windows.Forms;
using Tao.OpenGl;

namespace Tao.Platform.Windows
{
    public class SimpleOpenGlControl : UserControl
    {
        private IntPtr deviceContext = IntPtr.Zero;
        private IntPtr renderingContext = IntPtr.Zero;

        /// <summary>
        /// These sizes do not pick the visual here, because ChoosePixelFormat returns the window's
        /// existing one; Tao requests a pixel format with them.
        /// </summary>
        public byte AccumBits { get; set; }
        public byte ColorBits { get; set; }
        public byte DepthBits { get; set; }
        public byte StencilBits { get; set; }
        /// <summary>
        /// Nothing in this stub reads this, so no glGetError check follows a paint; Tao's control
        /// makes that check after painting when this is set.
        /// </summary>
        public bool AutoCheckErrors { get; set; }
        public bool AutoFinish { get; set; }
        public bool AutoMakeCurrent { get; set; }
        public bool AutoSwapBuffers { get; set; }

        /// <summary>
        /// Paints opaque, with no background erase and no double buffer of Windows Forms' own.
        /// </summary>
        public SimpleOpenGlControl()
        {
            ColorBits = 32;
            DepthBits = 16;
            AutoMakeCurrent = true;
            AutoSwapBuffers = true;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.Opaque | ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, false);
        }

        public void InitializeContexts()
        {
            deviceContext = User.GetDC(Handle);
            Gdi.PIXELFORMATDESCRIPTOR pfd = new Gdi.PIXELFORMATDESCRIPTOR();
            pfd.dwFlags = Gdi.PFD_DRAW_TO_WINDOW | Gdi.PFD_SUPPORT_OPENGL | Gdi.PFD_DOUBLEBUFFER;
            pfd.cColorBits = ColorBits;
            pfd.cDepthBits = DepthBits;
            int Format = Gdi.ChoosePixelFormat(deviceContext, ref pfd);
            if (Format == 0 || !Gdi.SetPixelFormat(deviceContext, Format, ref pfd))
                throw new InvalidOperationException("No GLX visual for this window.");
            renderingContext = Wgl.wglCreateContext(deviceContext);
            if (renderingContext == IntPtr.Zero)
                throw new InvalidOperationException("Can not create a GLX context.");
            MakeCurrent();
        }

        public void MakeCurrent()
        {
            if (renderingContext != IntPtr.Zero)
                Wgl.wglMakeCurrent(deviceContext, renderingContext);
        }

        public void SwapBuffers()
        {
            if (deviceContext != IntPtr.Zero)
                Gdi.SwapBuffers(deviceContext);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (AutoMakeCurrent) MakeCurrent();
            base.OnPaint(e);
            if (AutoFinish) Gl.glFinish();
            if (AutoSwapBuffers) SwapBuffers();
        }

        /// <summary>
        /// The context goes with the window it draws to.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            if (renderingContext != IntPtr.Zero)
                Wgl.wglDeleteContext(renderingContext);
            renderingContext = IntPtr.Zero;
            deviceContext = IntPtr.Zero;
            base.OnHandleDestroyed(e);
        }
    }
}
