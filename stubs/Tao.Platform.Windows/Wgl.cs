// Stand-in for Tao on X11: WGL contexts over GLX, and outline fonts built from System.Drawing's
// glyph outlines, filled through the GLU tessellator into one display list per character.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using Tao.OpenGl;

namespace Tao.Platform.Windows
{
    public static class Wgl
    {
        public const int WGL_FONT_POLYGONS = 1;

        /// <summary>
        /// Creates a direct GLX context on the window's own visual, which works without a prior
        /// SetPixelFormat; on Windows, wglCreateContext fails unless the DC's pixel format was set
        /// first.
        /// </summary>
        public static IntPtr wglCreateContext(IntPtr hdc)
        {
            IntPtr Info = X11.VisualInfo(hdc);
            if (Info == IntPtr.Zero) return IntPtr.Zero;
            IntPtr Context = X11.glXCreateContext(X11.Display, Info, IntPtr.Zero, true);
            X11.XFree(Info);
            return Context;
        }

        /// <summary>
        /// Zero handles release the current context.
        /// </summary>
        public static bool wglMakeCurrent(IntPtr hdc, IntPtr hglrc)
        {
            return X11.glXMakeCurrent(X11.Display, hglrc == IntPtr.Zero ? IntPtr.Zero : hdc, hglrc);
        }

        public static bool wglDeleteContext(IntPtr hglrc)
        {
            if (hglrc == IntPtr.Zero) return false;
            if (X11.glXGetCurrentContext() == hglrc) X11.glXMakeCurrent(X11.Display, IntPtr.Zero, IntPtr.Zero);
            X11.glXDestroyContext(X11.Display, hglrc);
            return true;
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate void BeginCallback(int type);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate void VertexCallback(IntPtr data);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate void EndCallback();
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] delegate void CombineCallback(IntPtr coords, IntPtr data, IntPtr weight, IntPtr outData);

        static readonly BeginCallback OnBegin = type => Gl.glBegin(type);
        static readonly VertexCallback OnVertex = data => glVertex3dv(data);
        static readonly EndCallback OnEnd = () => Gl.glEnd();
        static readonly List<IntPtr> Combined = new List<IntPtr>();
        static readonly CombineCallback OnCombine = (coords, data, weight, outData) =>
        {
            IntPtr Vertex = Marshal.AllocHGlobal(24);
            double[] Xyz = new double[3];
            Marshal.Copy(coords, Xyz, 0, 3);
            Marshal.Copy(Xyz, 0, Vertex, 3);
            Combined.Add(Vertex);
            Marshal.WriteIntPtr(outData, Vertex);
        };

        /// <summary>
        /// One display list per character code from the selected font's outline, in em units with
        /// the baseline at y = 0 and y up; each list ends by moving on by the glyph's advance.
        /// </summary>
        public static bool wglUseFontOutlinesA(IntPtr hdc, int first, int count, int listBase, float deviation,
                                               float extrusion, int format, Gdi.GLYPHMETRICSFLOAT[] glyphMetrics)
        {
            // The deviation, extrusion and format arguments are ignored. Outlines are flattened at
            // System.Drawing's default flatness and filled flat at z = 0. Windows instead keeps
            // within deviation, extrudes by extrusion along the negative z axis, and honours a
            // line format.
            Font Face = Gdi.SelectedFont(hdc);
            if (Face == null) return false;
            float Em = Face.Size;
            float Ascent = Em * Face.FontFamily.GetCellAscent(Face.Style) / Face.FontFamily.GetEmHeight(Face.Style);

            IntPtr Tess = gluNewTess();
            gluTessCallback(Tess, 100100, Marshal.GetFunctionPointerForDelegate(OnBegin));
            gluTessCallback(Tess, 100101, Marshal.GetFunctionPointerForDelegate(OnVertex));
            gluTessCallback(Tess, 100102, Marshal.GetFunctionPointerForDelegate(OnEnd));
            gluTessCallback(Tess, 100105, Marshal.GetFunctionPointerForDelegate(OnCombine));
            gluTessNormal(Tess, 0, 0, 1);

            using (Bitmap Canvas = new Bitmap(1, 1))
            using (Graphics Measure = Graphics.FromImage(Canvas))
            using (StringFormat Layout = (StringFormat)StringFormat.GenericTypographic.Clone())
            {
                Layout.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
                for (int i = 0; i < count; i++)
                {
                    // Codes become UTF-16 values, so 128 to 255 give Latin-1 characters (128 to
                    // 159 are control characters and get empty lists), not characters from the
                    // device's ANSI code page as on Windows.
                    string Text = ((char)(first + i)).ToString();
                    bool Printable = !char.IsControl(Text[0]);
                    float Advance = 0;
                    using (GraphicsPath Outline = new GraphicsPath())
                    {
                        if (Printable)
                        {
                            Outline.AddString(Text, Face.FontFamily, (int)Face.Style, Em, PointF.Empty, Layout);
                            Advance = Measure.MeasureString(Text, Face, PointF.Empty, Layout).Width / Em;
                        }
                        Gl.glNewList(listBase + i, Gl.GL_COMPILE);
                        if (Outline.PointCount > 0)
                        {
                            Outline.Flatten();
                            Fill(Tess, Outline.PathPoints, Outline.PathTypes, Em, Ascent);
                        }
                        Gl.glTranslatef(Advance, 0, 0);
                        Gl.glEndList();
                        if (glyphMetrics != null && i < glyphMetrics.Length)
                        {
                            glyphMetrics[i].gmfBlackBoxY = Outline.PointCount > 0 ? Outline.GetBounds().Height / Em : 0;
                            glyphMetrics[i].gmfCellIncX = Advance;
                        }
                    }
                }
            }
            gluDeleteTess(Tess);
            return true;
        }

        static void Fill(IntPtr Tess, PointF[] Points, byte[] Types, float Em, float Ascent)
        {
            IntPtr Vertices = Marshal.AllocHGlobal(Points.Length * 24);
            gluTessBeginPolygon(Tess, IntPtr.Zero);
            bool Open = false;
            for (int k = 0; k < Points.Length; k++)
            {
                if ((Types[k] & (byte)PathPointType.PathTypeMask) == (byte)PathPointType.Start)
                {
                    if (Open) gluTessEndContour(Tess);
                    gluTessBeginContour(Tess);
                    Open = true;
                }
                double[] Xyz = { Points[k].X / Em, (Ascent - Points[k].Y) / Em, 0 };
                IntPtr Vertex = new IntPtr(Vertices.ToInt64() + k * 24);
                Marshal.Copy(Xyz, 0, Vertex, 3);
                gluTessVertex(Tess, Xyz, Vertex);
            }
            if (Open) gluTessEndContour(Tess);
            gluTessEndPolygon(Tess);
            Marshal.FreeHGlobal(Vertices);
            foreach (IntPtr Vertex in Combined) Marshal.FreeHGlobal(Vertex);
            Combined.Clear();
        }

        [DllImport("libGL.so.1")] static extern void glVertex3dv(IntPtr v);
        [DllImport("libGLU.so.1")] static extern IntPtr gluNewTess();
        [DllImport("libGLU.so.1")] static extern void gluDeleteTess(IntPtr tess);
        [DllImport("libGLU.so.1")] static extern void gluTessCallback(IntPtr tess, int which, IntPtr callback);
        [DllImport("libGLU.so.1")] static extern void gluTessNormal(IntPtr tess, double x, double y, double z);
        [DllImport("libGLU.so.1")] static extern void gluTessBeginPolygon(IntPtr tess, IntPtr data);
        [DllImport("libGLU.so.1")] static extern void gluTessBeginContour(IntPtr tess);
        [DllImport("libGLU.so.1")] static extern void gluTessVertex(IntPtr tess, double[] location, IntPtr data);
        [DllImport("libGLU.so.1")] static extern void gluTessEndContour(IntPtr tess);
        [DllImport("libGLU.so.1")] static extern void gluTessEndPolygon(IntPtr tess);
    }
}
