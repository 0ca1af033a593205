// Stand-in for Tao on X11: the one GLU function AGE Engine3D calls, bound to Mesa's libGLU.so.1.
using System.Runtime.InteropServices;

namespace Tao.OpenGl
{
    public static class Glu
    {
        [DllImport("libGLU.so.1")]
        public static extern int gluUnProject(double winX, double winY, double winZ, double[] model, double[] proj, int[] view,
                                              out double objX, out double objY, out double objZ);
    }
}
