/*
 * A Windows Forms window hosts an OpenGL control, asks it to repaint about every 16 ms from a
 * System.Timers.Timer, and passes activation changes on to it. A simulation set through
 * TheSimulation is handed to the control, and DancingTriangles is one such simulation. On its
 * first step it builds three containers that share one coloured triangle: a root, and two scaled
 * children placed to its left and right. It also sets up a perspective camera. After setup, each
 * active step turns each actor by an angle taken from elapsed time, then draws the scene graph
 * when OpenGLFlag is set.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Samples.DirectX.UtilityToolkit;
using AGE_Engine3D;
using AGE_Engine3D.Math;
using AGE_Engine3D.Camera;
using AGE_Engine3D.RenderObjects;
using AGE_Engine3D.Spatial;

namespace Test01_Triangles
{
	public class TestForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		public AGE_Engine3D.OpenGLControl openGLControl1;
		private double TimerInterval = 16.0;
		private System.Timers.Timer RenderTimer = null;
		/// <summary>
		/// This property is write-only; the form keeps no reference, and the value goes straight to
		/// LoadSimulation.
		/// </summary>
		public AGE_Engine3D.BaseSimulation TheSimulation
		{
			set { openGLControl1.LoadSimulation(value); }
		}

		public TestForm()
		{
			InitializeComponent();		
		}
		
		/// <summary>
		/// Clean up any resources used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				// The render timer fires on its own thread, so it is stopped with the form.
				if (RenderTimer != null)
				{
					RenderTimer.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.openGLControl1 = new AGE_Engine3D.OpenGLControl();
			this.SuspendLayout();
			// 
			// openGLControl1
			// 
			this.openGLControl1.AccumBits = ((byte)(0));
			this.openGLControl1.AutoCheckErrors = false;
			this.openGLControl1.AutoFinish = false;
			this.openGLControl1.AutoMakeCurrent = true;
			this.openGLControl1.AutoSwapBuffers = false;
			this.openGLControl1.BackColor = System.Drawing.Color.Black;
			this.openGLControl1.ColorBits = ((byte)(32));
			this.openGLControl1.DepthBits = ((byte)(16));
			this.openGLControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.openGLControl1.Location = new System.Drawing.Point(0, 0);
			this.openGLControl1.Name = "openGLControl1";
			this.openGLControl1.Size = new System.Drawing.Size(592, 440);
			this.openGLControl1.StencilBits = ((byte)(0));
			this.openGLControl1.TabIndex = 0;
			// 
			// TestForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(592, 440);
			this.Controls.Add(this.openGLControl1);
			this.Name = "TestForm";
			this.Text = "Form1";
			this.Deactivate += new System.EventHandler(this.TestForm_Deactivate);
			this.Load += new System.EventHandler(this.TestForm_Load);
			this.Activated += new System.EventHandler(this.TestForm_Activated);
			this.ResumeLayout(false);

		}
		#endregion

		private void TestForm_Load(object sender, System.EventArgs e)
		{
			// At 16 ms the timer ticks 1000/16 = 62.5 times per second.
			RenderTimer = new System.Timers.Timer(TimerInterval );
			RenderTimer.Elapsed += new System.Timers.ElapsedEventHandler(RenderTimer_Elapsed);
			RenderTimer.Start();
		}

		private void RenderTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			// Elapsed runs on a thread-pool thread rather than the UI thread, and this handler
			// does nothing but invalidate the control.
			openGLControl1.Invalidate();
        }

        private void TestForm_Activated(object sender, System.EventArgs e)
        {
			 openGLControl1.Activated();
		}

		private void TestForm_Deactivate(object sender, System.EventArgs e)
		{
			openGLControl1.Deactivate();
		}
	}

	public class DancingTriangles : BaseSimulation
	{
		float _2PI = (float)System.Math.PI* 2.0f;
		float dtheta = 0.0f;
		float[] Theta = null;
		float dTime = 0.0f;
		System.Collections.Generic.List<SpatialBaseContainer> SceneActors = new System.Collections.Generic.List<SpatialBaseContainer>();

		
		public DancingTriangles()
		{
			// 2π/10 ≈ 0.628 radians per unit of elapsed time.
			dtheta = _2PI/10.0f;
		}
 
		public override void UpdateScene()
		{
			dTime = (float) DXTimer.GetElapsedTime() ;
			int i = 0;
			float Sign;
			foreach (SpatialBaseContainer T in SceneActors)
			{
				
				// Pow(-1, i) alternates the sign: +1, -1, +1 for actors 0, 1 and 2.
				Sign = (float) System.Math.Pow(-1.0f, i);
				// Theta is recomputed from dTime on each step, not added up over steps; with dTime
				// = 0.5 the three angles are 0.314, -0.628 and 0.942.
				Theta[i] = Sign * ( i+1) * dtheta * dTime;

                while (Theta[i]  > _2PI ) Theta[i] -= _2PI;
                while (Theta[i]  < -_2PI) Theta[i] += _2PI;

				T.NowRotate(0, Theta[i] , 0);
				i++;
			}
		}

		public override void UpdateInput()
		{
		}

		public override void DrawGLScene()
		{
			SceneGraph.RenderScence();
			SwapBuffer = true;
		}
		
		public override void ProcessStep()
		{
			// Setup runs lazily, inside the first ProcessStep.
			if (!IsInitialize)
				InitializeSimulation();
				
			if (Active && IsInitialize)
			{
				UpdateInput();
				UpdateScene();
				// DrawGLScene sets SwapBuffer back to true, so only steps that draw ask for a
				// swap.
				SwapBuffer = false;

				if (OpenGLFlag) 
				{
					DrawGLScene();
					FrameRate = DXTimer.CalculateFrameRate();
					System.Console.WriteLine(DXTimer.lastFrameRate);
				}
			}
			// The frame-rate timer is advanced once on every step: above on a drawn step, here on
			// inactive or non-OpenGL steps, so the next measured interval does not include idle time.
			if (!(Active && IsInitialize && OpenGLFlag))
				DXTimer.CalculateFrameRate();
		}
		
		public override void InitializeSimulation()
		{
			base.InitializeSimulation();
			
			// The lists are cleared first, so running setup again does not add the actors twice.
			SceneGraph.WorldObjectList.Clear();
			SceneGraph.HUDObjects.Clear();
			SceneActors.Clear();

			Triangle Tri = new Triangle();
			Tri.Vetices[0].Position = new  AGE_Vector3Df( -1.0f, -1.0f,  0.0f);
			Tri.Vetices[0].Color =    new   AGE_Color4f ( 1.0f, 0.0f, 0.0f, 1.0f); 
			Tri.Vetices[1].Position = new AGE_Vector3Df ( 1.0f, -1.0f,  0.0f);
			Tri.Vetices[1].Color =    new AGE_Color4f   ( 0.0f, 1.0f, 0.0f, 1.0f);
			Tri.Vetices[2].Position = new AGE_Vector3Df ( 0.0f,  1.0f,  0.0f);
			Tri.Vetices[2].Color =    new AGE_Color4f   ( 0.0f, 0.0f, 1.0f, 1.0f); 

			SpatialBaseContainer Root = new SpatialBaseContainer();
			// The same Triangle instance is also used by both children.
			Root.Geometry = Tri;
			Root.NowMove(new AGE_Vector3Df(0,0,0));
			Root.Set_Current_HModel_To_Default();
			
			SceneActors.Add(Root);
			SceneGraph.WorldObjectList.Add(Root);
			
			SpatialBaseContainer L_Child = new SpatialBaseContainer();
			L_Child.Geometry = Tri;
			L_Child.NowScale(new AGE_Vector3Df(4, 4, 4));
			L_Child.NowMove (new AGE_Vector3Df(-15, 0, 0)); 
			L_Child.Set_Current_HModel_To_Default();
			// Only Root is in WorldObjectList; the children are reached only through Root's
			// children, but each is still added to SceneActors so it rotates.
			Root.AddChildren(L_Child);
			SceneActors.Add(L_Child);
			
			SpatialBaseContainer R_Child = new SpatialBaseContainer();
			R_Child.Geometry = Tri;
			R_Child.NowScale(new AGE_Vector3Df(4, 4, 4));
			R_Child.NowMove (new AGE_Vector3Df(15, 0, 0)); 
			R_Child.Set_Current_HModel_To_Default();
			Root.AddChildren(R_Child);
			SceneActors.Add(R_Child);  
			
			// Theta is indexed by each actor's position in SceneActors, so it is sized after every
			// actor has been added.
			Theta = new float[SceneActors.Count];            
			
			// SceneGraph add Camera
			AGE_StaticCamera SceneCamera = new AGE_Engine3D.Camera.AGE_StaticCamera(
					"Default",
					new AGE_Vector3Df (0,0,80),      //Camera Postion
					new AGE_Vector3Df (0,0,0),       //Camera Lookat
					new AGE_Vector3Df (0,1,0)        //Canera UpVector
				);
			
			// If these are near-plane bounds at distance 60, then at the origin, 80 units from the
			// camera, the visible half-width is 18·80/60 = 24. That holds the children, which are
			// centred at x = ±15.
			SceneCamera.LeftPlane   = -18;
			SceneCamera.RightPlane  = 18;
			SceneCamera.TopPlane    = 10;
			SceneCamera.BottomPlane =-10;
			SceneCamera.NearPlane   = 60;
			SceneCamera.FarPlane    = 100;
			SceneCamera.IsOrtho      =false;
			SceneGraph.CurrentCamera = SceneCamera;

		}
	}
}
