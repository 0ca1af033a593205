using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AGE_Engine3D.Tests
{
    /// <summary>
    /// Test helper: reads back what the current GL context put on screen, and steps forms.
    /// </summary>
    static class Screen
    {
        [DllImport("libGL.so.1")] static extern void glReadBuffer(int mode);
        [DllImport("libGL.so.1")] static extern void glReadPixels(int x, int y, int width, int height, int format, int type, byte[] pixels);

        /// <summary>
        /// The last drawn frame (Mesa keeps it in the back buffer after the swap) as RGBA rows,
        /// bottom row first.
        /// </summary>
        public static byte[] Pixels(Control View)
        {
            byte[] Rgb = new byte[View.Width * View.Height * 4];
            glReadBuffer(0x0405);
            glReadPixels(0, 0, View.Width, View.Height, 0x1908, 0x1401, Rgb);
            return Rgb;
        }

        public static int Count(byte[] Rgb, Func<int, int, int, bool> Match)
        {
            int Found = 0;
            for (int i = 0; i < Rgb.Length; i += 4)
                if (Match(Rgb[i], Rgb[i + 1], Rgb[i + 2])) Found++;
            return Found;
        }

        /// <summary>
        /// Paints the control until the condition holds or the seconds run out.
        /// </summary>
        public static bool Step(Control View, Func<bool> Done, double Seconds)
        {
            DateTime Until = DateTime.Now.AddSeconds(Seconds);
            while (!Done() && DateTime.Now < Until)
            {
                Application.DoEvents();
                View.Refresh();
                Thread.Sleep(15);
            }
            return Done();
        }
    }
}
