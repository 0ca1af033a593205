/*
 * Provides a window whose only content is an OpenGL control docked to fill it, and passes the
 * simulation and focus changes through to that control. Assigning TheSimulation hands the
 * simulation to the control with LoadSimulation, and the form's Activated and Deactivate events
 * call the control's matching methods.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Test2_MatrixTransforms
{
    public class TestForm : Form
    {
        public AGE_Engine3D.OpenGLControl openGLControl1;

        private System.ComponentModel.IContainer components = null;

        public TestForm()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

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
            this.openGLControl1.Size = new System.Drawing.Size(792, 566);
            this.openGLControl1.StencilBits = ((byte)(0));
            this.openGLControl1.TabIndex = 0;
            // 
            // TestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(792, 566);
            this.Controls.Add(this.openGLControl1);
            this.Name = "TestForm";
            this.Text = "Form1";
            this.Deactivate += new System.EventHandler(this.TestForm_Deactivate);
            this.Load += new System.EventHandler(this.TestForm_Load);
            this.Activated += new System.EventHandler(this.TestForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TestForm_FormClosing);
            this.ResumeLayout(false);

        }

        private void TestForm_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Write-only: the form keeps no reference of its own, and each assignment calls
        /// LoadSimulation on the control.
        /// </summary>
        public AGE_Engine3D.BaseSimulation TheSimulation
        {
            set 
            {
                openGLControl1.LoadSimulation(value);
            }
        }

        private void RenderTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {

        }
        private void TestForm_Activated(object sender, EventArgs e)
        {
            openGLControl1.Activated();
        }

        private void TestForm_Deactivate(object sender, EventArgs e)
        {
            openGLControl1.Deactivate();
        }

        private void TestForm_FormClosing(object sender, FormClosingEventArgs e)
        {

        }
    }
}
