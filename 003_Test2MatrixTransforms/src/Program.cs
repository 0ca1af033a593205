/*
 * Starts the demo: creates the simulation and a TestForm hosting it, pumps Windows messages while
 * invalidating the OpenGL control on every pass until the simulation is done or the form is
 * disposed, then runs the same simulation again in an 800×600 OpenGLViewWindow.
 */
using System;
using System.Windows.Forms;

using AGE_Engine3D;

namespace Test2_MatrixTransforms
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            MatrixAndSpaceTransform Test = new MatrixAndSpaceTransform();
            TestForm MyForm = new TestForm();
            MyForm.Text = "AGE Engine3D - Matrix Transforms";

            Test.Initialize = false;
            MyForm.TheSimulation = Test;

            while (!Test.IsDone && !MyForm.IsDisposed)
            {
                if(!MyForm.Visible)MyForm.Show();
                MyForm.openGLControl1.Invalidate();
                Application.DoEvents();
            }

            Test.Initialize = false;
            OpenGLViewWindow.Run("AGE Engine3D - Matrix Transforms", 800, 600, 16, false, Test);
        }
    }
}
