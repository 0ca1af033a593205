// Stand-in for Tao on X11: the Tao framework is not served by any registry, so this binds only the
// OpenGL functions and constants that AGE Engine3D calls straight to Mesa's libGL.so.1.
using System.Runtime.InteropServices;

namespace Tao.OpenGl
{
    /// <summary>
    /// Unlike Tao's Gl, which gives most functions several overloads (array, ref and IntPtr), each
    /// function here has a single signature, and glMaterialfv alone has two.
    /// </summary>
    public static class Gl
    {
        const string Lib = "libGL.so.1";

        public const int GL_LINES = 0x0001;
        public const int GL_LINE_LOOP = 0x0002;
        public const int GL_TRIANGLES = 0x0004;
        public const int GL_TRIANGLE_STRIP = 0x0005;
        public const int GL_TRIANGLE_FAN = 0x0006;
        public const int GL_DEPTH_BUFFER_BIT = 0x0100;
        public const int GL_LEQUAL = 0x0203;
        public const int GL_FRONT_AND_BACK = 0x0408;
        public const int GL_LINE_SMOOTH = 0x0B20;
        public const int GL_LIGHTING = 0x0B50;
        public const int GL_LIGHT_MODEL_AMBIENT = 0x0B53;
        public const int GL_COLOR_MATERIAL = 0x0B57;
        public const int GL_DEPTH_TEST = 0x0B71;
        public const int GL_VIEWPORT = 0x0BA2;
        public const int GL_MODELVIEW_MATRIX = 0x0BA6;
        public const int GL_PROJECTION_MATRIX = 0x0BA7;
        public const int GL_PERSPECTIVE_CORRECTION_HINT = 0x0C50;
        public const int GL_NICEST = 0x1102;
        public const int GL_AMBIENT = 0x1200;
        public const int GL_DIFFUSE = 0x1201;
        public const int GL_SPECULAR = 0x1202;
        public const int GL_POSITION = 0x1203;
        public const int GL_SPOT_DIRECTION = 0x1204;
        public const int GL_COMPILE = 0x1300;
        public const int GL_UNSIGNED_BYTE = 0x1401;
        public const int GL_FLOAT = 0x1406;
        public const int GL_SHININESS = 0x1601;
        public const int GL_AMBIENT_AND_DIFFUSE = 0x1602;
        public const int GL_MODELVIEW = 0x1700;
        public const int GL_PROJECTION = 0x1701;
        public const int GL_DEPTH_COMPONENT = 0x1902;
        public const int GL_SMOOTH = 0x1D01;
        public const int GL_COLOR_BUFFER_BIT = 0x4000;
        public const int GL_LIGHT0 = 0x4000;
        public const int GL_LIST_BIT = 0x00020000;

        [DllImport(Lib)] public static extern void glBegin(int mode);
        [DllImport(Lib)] public static extern void glEnd();
        [DllImport(Lib)] public static extern void glCallList(int list);
        [DllImport(Lib)] public static extern void glCallLists(int n, int type, byte[] lists);
        [DllImport(Lib)] public static extern void glClear(int mask);
        [DllImport(Lib)] public static extern void glClearColor(float red, float green, float blue, float alpha);
        [DllImport(Lib)] public static extern void glClearDepth(double depth);
        [DllImport(Lib)] public static extern void glColor3fv(float[] v);
        [DllImport(Lib)] public static extern void glColor4f(float red, float green, float blue, float alpha);
        [DllImport(Lib)] public static extern void glColor4fv(float[] v);
        [DllImport(Lib)] public static extern void glColorMaterial(int face, int mode);
        [DllImport(Lib)] public static extern void glDeleteLists(int list, int range);
        [DllImport(Lib)] public static extern void glDepthFunc(int func);
        [DllImport(Lib)] public static extern void glDisable(int cap);
        [DllImport(Lib)] public static extern void glEnable(int cap);
        [DllImport(Lib)] public static extern void glEndList();
        [DllImport(Lib)] public static extern void glFinish();
        [DllImport(Lib)] public static extern int glGenLists(int range);
        [DllImport(Lib)] public static extern void glGetDoublev(int pname, double[] data);
        [DllImport(Lib)] public static extern void glGetIntegerv(int pname, int[] data);
        [DllImport(Lib)] public static extern void glHint(int target, int mode);
        [DllImport(Lib)] public static extern void glLightModelfv(int pname, float[] data);
        [DllImport(Lib)] public static extern void glLightfv(int light, int pname, float[] data);
        [DllImport(Lib)] public static extern void glLineWidth(float width);
        [DllImport(Lib)] public static extern void glListBase(int listBase);
        [DllImport(Lib)] public static extern void glLoadIdentity();
        [DllImport(Lib)] public static extern void glLoadMatrixf(float[] m);
        [DllImport(Lib)] public static extern void glMaterialfv(int face, int pname, float[] data);
        [DllImport(Lib)] public static extern void glMaterialfv(int face, int pname, ref float data);
        [DllImport(Lib)] public static extern void glMatrixMode(int mode);
        [DllImport(Lib)] public static extern void glNewList(int list, int mode);
        [DllImport(Lib)] public static extern void glNormal3fv(float[] v);
        [DllImport(Lib)] public static extern void glPopAttrib();
        [DllImport(Lib)] public static extern void glPopMatrix();
        [DllImport(Lib)] public static extern void glPushAttrib(int mask);
        [DllImport(Lib)] public static extern void glPushMatrix();
        [DllImport(Lib)] public static extern void glReadPixels(int x, int y, int width, int height, int format, int type, float[] pixels);
        [DllImport(Lib)] public static extern void glScalef(float x, float y, float z);
        [DllImport(Lib)] public static extern void glShadeModel(int mode);
        [DllImport(Lib)] public static extern void glTexCoord2fv(float[] v);
        [DllImport(Lib)] public static extern void glTranslatef(float x, float y, float z);
        [DllImport(Lib)] public static extern void glVertex3f(float x, float y, float z);
        [DllImport(Lib)] public static extern void glVertex3fv(float[] v);
        [DllImport(Lib)] public static extern void glVertex3i(int x, int y, int z);
        [DllImport(Lib)] public static extern void glViewport(int x, int y, int width, int height);
    }
}
