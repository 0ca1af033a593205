/*
 * Opens a TestForm with a DancingTriangles simulation assigned and runs its message loop until it
 * closes.
 */
using System;
using System.Windows.Forms;

namespace Test01_Triangles
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			TestForm MyForm = new TestForm();
			MyForm.TheSimulation = new DancingTriangles();
			Application.Run(MyForm);
		}
	}
}
