// Stand-in for Tao on X11: the Windows device context, pixel format, display and font calls that
// AGE Engine3D makes, mapped onto GLX on the X display that Mono's Windows Forms already opened.
// A "DC" is the X window itself; a pixel format is the window's own GLX-capable visual.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Tao.Platform.Windows
{
    internal static class X11
    {
        const string Xlib = "libX11.so.6";
        const string GL = "libGL.so.1";
        static IntPtr display = IntPtr.Zero;

        /// <summary>
        /// The connection that XplatUIX11 keeps in its static DisplayHandle, so GLX sees every
        /// window request that Windows Forms has queued before it.
        /// </summary>
        internal static IntPtr Display
        {
            get
            {
                if (display == IntPtr.Zero)
                {
                    Type Driver = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11");
                    FieldInfo Field = Driver.GetField("DisplayHandle", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                    display = (IntPtr)Field.GetValue(null);
                }
                return display;
            }
        }

        /// <summary>
        /// The XVisualInfo of the window's own visual (free it with XFree), or zero.
        /// </summary>
        internal static IntPtr VisualInfo(IntPtr Window)
        {
            byte[] Attributes = new byte[512];
            if (XGetWindowAttributes(Display, Window, Attributes) == 0) return IntPtr.Zero;
            // XWindowAttributes starts with six ints, then the Visual pointer.
            IntPtr Visual = (IntPtr)BitConverter.ToInt64(Attributes, 24);
            byte[] Template = new byte[64];
            BitConverter.GetBytes(XVisualIDFromVisual(Visual).ToInt64()).CopyTo(Template, 8);
            int Count;
            return XGetVisualInfo(Display, 1 /* VisualIDMask */, Template, out Count);
        }

        [DllImport(Xlib)] internal static extern int XGetWindowAttributes(IntPtr display, IntPtr window, byte[] attributes);
        [DllImport(Xlib)] internal static extern IntPtr XVisualIDFromVisual(IntPtr visual);
        [DllImport(Xlib)] internal static extern IntPtr XGetVisualInfo(IntPtr display, long mask, byte[] template, out int count);
        [DllImport(Xlib)] internal static extern int XFree(IntPtr data);
        [DllImport(GL)] internal static extern int glXGetConfig(IntPtr display, IntPtr visualInfo, int attribute, out int value);
        [DllImport(GL)] internal static extern IntPtr glXCreateContext(IntPtr display, IntPtr visualInfo, IntPtr shareList, bool direct);
        [DllImport(GL)] internal static extern bool glXMakeCurrent(IntPtr display, IntPtr drawable, IntPtr context);
        [DllImport(GL)] internal static extern void glXDestroyContext(IntPtr display, IntPtr context);
        [DllImport(GL)] internal static extern IntPtr glXGetCurrentContext();
        [DllImport(GL)] internal static extern void glXSwapBuffers(IntPtr display, IntPtr drawable);
    }

    public static class User
    {
        public const int CDS_FULLSCREEN = 0x4;
        public const int DISP_CHANGE_SUCCESSFUL = 0;

        public static IntPtr GetDC(IntPtr hWnd)
        {
            return hWnd;
        }

        public static bool ReleaseDC(IntPtr hWnd, IntPtr hDC)
        {
            return true;
        }

        /// <summary>
        /// Stands in for the display device: the mode is accepted and the screen is left as it is.
        /// </summary>
        public static int ChangeDisplaySettings(ref Gdi.DEVMODE devMode, int flags)
        {
            return DISP_CHANGE_SUCCESSFUL;
        }

        public static int ChangeDisplaySettings(IntPtr devMode, int flags)
        {
            return DISP_CHANGE_SUCCESSFUL;
        }
    }

    public static class Kernel
    {
        public static bool SetProcessWorkingSetSize(IntPtr process, int minimumSize, int maximumSize)
        {
            return true;
        }
    }

    public static class Gdi
    {
        public const int PFD_DOUBLEBUFFER = 0x01;
        public const int PFD_DRAW_TO_WINDOW = 0x04;
        public const int PFD_SUPPORT_OPENGL = 0x20;
        public const int PFD_TYPE_RGBA = 0;
        public const int PFD_MAIN_PLANE = 0;
        public const int DM_BITSPERPEL = 0x40000;
        public const int DM_PELSWIDTH = 0x80000;
        public const int DM_PELSHEIGHT = 0x100000;
        public const int OUT_TT_PRECIS = 4;
        public const int CLIP_DEFAULT_PRECIS = 0;
        public const int ANTIALIASED_QUALITY = 4;
        public const int DEFAULT_PITCH = 0;

        [StructLayout(LayoutKind.Sequential)]
        public struct DEVMODE
        {
            public short dmSize;
            public int dmFields;
            public int dmBitsPerPel;
            public int dmPelsWidth;
            public int dmPelsHeight;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct PIXELFORMATDESCRIPTOR
        {
            public short nSize;
            public short nVersion;
            public int dwFlags;
            public byte iPixelType;
            public byte cColorBits;
            public byte cRedBits;
            public byte cRedShift;
            public byte cGreenBits;
            public byte cGreenShift;
            public byte cBlueBits;
            public byte cBlueShift;
            public byte cAlphaBits;
            public byte cAlphaShift;
            public byte cAccumBits;
            public byte cAccumRedBits;
            public byte cAccumGreenBits;
            public byte cAccumBlueBits;
            public byte cAccumAlphaBits;
            public byte cDepthBits;
            public byte cStencilBits;
            public byte cAuxBuffers;
            public byte iLayerType;
            public byte bReserved;
            public int dwLayerMask;
            public int dwVisibleMask;
            public int dwDamageMask;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct GLYPHMETRICSFLOAT
        {
            public float gmfBlackBoxY;
            public float gmfCellIncX;
        }

        /// <summary>
        /// The window's own visual id when GLX can render to it, else 0.
        /// </summary>
        public static int ChoosePixelFormat(IntPtr hdc, ref PIXELFORMATDESCRIPTOR pfd)
        {
            IntPtr Info = X11.VisualInfo(hdc);
            if (Info == IntPtr.Zero) return 0;
            int UseGl;
            X11.glXGetConfig(X11.Display, Info, 1 /* GLX_USE_GL */, out UseGl);
            int Format = UseGl != 0 ? (int)Marshal.ReadIntPtr(Info, 8).ToInt64() : 0;
            X11.XFree(Info);
            return Format;
        }

        public static bool SetPixelFormat(IntPtr hdc, int format, ref PIXELFORMATDESCRIPTOR pfd)
        {
            return format != 0;
        }

        public static bool SwapBuffers(IntPtr hdc)
        {
            X11.glXSwapBuffers(X11.Display, hdc);
            return true;
        }

        static int NextHandle = 1;
        static readonly Dictionary<IntPtr, Font> Fonts = new Dictionary<IntPtr, Font>();
        static readonly Dictionary<IntPtr, IntPtr> Selected = new Dictionary<IntPtr, IntPtr>();

        /// <summary>
        /// Keeps a System.Drawing font of that face (sized 100 pixels to the em); a missing face
        /// falls back as System.Drawing does.
        /// </summary>
        public static IntPtr CreateFont(int height, int width, int escapement, int orientation, int weight,
                                        bool italic, bool underline, bool strikeOut, int charSet, int outputPrecision,
                                        int clipPrecision, int quality, int pitchAndFamily, string faceName)
        {
            FontStyle Style = (weight >= 700 ? FontStyle.Bold : FontStyle.Regular) | (italic ? FontStyle.Italic : FontStyle.Regular);
            IntPtr Handle = new IntPtr(NextHandle++);
            Fonts[Handle] = new Font(faceName, 100f, Style, GraphicsUnit.Pixel);
            return Handle;
        }

        /// <summary>
        /// Returns the font selected before (zero for none), so it can be selected back.
        /// </summary>
        public static IntPtr SelectObject(IntPtr hdc, IntPtr obj)
        {
            IntPtr Old;
            Selected.TryGetValue(hdc, out Old);
            Selected[hdc] = obj;
            return Old;
        }

        public static bool DeleteObject(IntPtr obj)
        {
            return Fonts.Remove(obj);
        }

        internal static Font SelectedFont(IntPtr hdc)
        {
            IntPtr Handle;
            Font Current;
            Selected.TryGetValue(hdc, out Handle);
            Fonts.TryGetValue(Handle, out Current);
            return Current;
        }
    }
}
