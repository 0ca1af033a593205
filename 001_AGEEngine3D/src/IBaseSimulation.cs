using System;
using System.Drawing;

namespace AGE_Engine3D
{
    /// <summary>
    /// Mouse Button Pressed type.
    /// </summary>
    public enum MouseButtonPressType
    {
        /// <summary>
        /// No mouse button was pressed.
        /// </summary>
        NONE = 0,
        
        /// <summary>
        /// LeftButton was pressed.
        /// </summary>
        LEFTBUTTON = 1,
        
        /// <summary>
        /// RightButton was pressed.
        /// </summary>
        RIGHTBUTTON = 2,
		
        /// <summary>
        /// MiddleButton was pressed.
        /// </summary>
        MIDDLEBUTTON = 3
    }
        
    /// <summary>
    /// Interface To operate with Application code.
    /// </summary>
    public interface IBaseSimulation
    {
        /// <summary>
        /// Flag to inidicate if simulation has done his job.
        /// </summary>
        bool IsDone { get; set; }
        /// <summary>
        /// Whether the host should swap buffers after a step.
        /// </summary>
        bool IsSwapBuffer { get; }
        bool IsOpenGL { get; set; }
        /// <summary>
        /// Flag to inidcate if simulation has beguin. 
        /// </summary>
        bool IsActive { get; set; }
        bool IsInitialize { get; set; }
        /// <summary>
        /// Key states indexed by key code.
        /// </summary>
        bool[] KeyboardKeys { get;}
        void ProcessStep();
        /// <summary>
        /// Called when the host window size changes.
        /// </summary>
        bool ResizeScreen(int Width, int Height);
        void InitializeSimulation();
        void MouseClick(Point MousePt, MouseButtonPressType PressedButton);
        void MouseDoulbeClick(Point MousePt, MouseButtonPressType PressedButton);
        void MouseDown(Point MousePt, MouseButtonPressType PressedButton);
        void MouseUp(Point MousePt, MouseButtonPressType PressedButton);
        void MouseMove(Point MousePt);
    }

    public interface IResource : IDisposable
    {
        string ResourceName { get; }
    }

    /// <summary>
    /// A loaded mesh; it draws itself, as a SpatialBaseContainer's Geometry.
    /// </summary>
    public interface IMeshResource : IResource, AGE_Engine3D.RenderObjects.IRenderOpenGL
    {
    }

    public interface ITextureResource : IResource
    {
    }

    public interface ISoundResource : IResource
    {
    }

    /// <summary>
    /// Timing record for one named profiling section; times are nested through parent and child
    /// counts.
    /// </summary>
    public struct ProfileSample
    {
        public bool IsValid;
        public UInt32 ProfileInstance;
        public int OpenProfiles;
        public string Name;

        public double StartTime;
        public double Accumulator;
        public double ChildrenSampleTime;

        public UInt32 NumParents;
    }
    
    /// <summary>
    /// Running statistics kept for one profiled section.
    /// </summary>
    public struct ProfileSampleHistory
    {
        public bool IsValid;
        public string Name;
        public double Ave;
        public double Min;
        public double MAx;
        public Int64 NumCalc;
    }
}
