/*
 * Subscribes to a Windows Forms control's mouse events and raises each again as the event for the
 * button involved, so a listener can take LeftMouseDown alone. Each lambda reads its target event
 * field only when the input arrives, so handlers added after construction still receive it.
 */
using System.Windows.Forms;

namespace AGE_Engine3D
{
    /// <summary>
    /// Splits a control's mouse events by button: Left, Right and Middle down, up, click and double
    /// click, plus move.
    /// </summary>
    public class MouseControl
    {
        public event MouseEventHandler MouseMove;
        public event MouseEventHandler LeftMouseDown, LeftMouseUp, LeftMouseClick, LeftMouseDoubleClick;
        public event MouseEventHandler RightMouseDown, RightMouseUp, RightMouseClick, RightMouseDoubleClick;
        public event MouseEventHandler MiddleMouseDown, MiddleMouseUp, MiddleMouseClick, MiddleMouseDoubleClick;

        public MouseControl(Control Owner)
        {
            // Move is passed on unsplit, whatever buttons are held.
            Owner.MouseMove += (sender, e) => Raise(MouseMove, sender, e);
            Owner.MouseDown += (sender, e) => Raise(ByButton(e, LeftMouseDown, RightMouseDown, MiddleMouseDown), sender, e);
            Owner.MouseUp += (sender, e) => Raise(ByButton(e, LeftMouseUp, RightMouseUp, MiddleMouseUp), sender, e);
            Owner.MouseClick += (sender, e) => Raise(ByButton(e, LeftMouseClick, RightMouseClick, MiddleMouseClick), sender, e);
            Owner.MouseDoubleClick += (sender, e) => Raise(ByButton(e, LeftMouseDoubleClick, RightMouseDoubleClick, MiddleMouseDoubleClick), sender, e);
        }

        /// <summary>
        /// Any value other than the three cases, such as XButton1 or None, gives null, and Raise
        /// then drops the input.
        /// </summary>
        static MouseEventHandler ByButton(MouseEventArgs e, MouseEventHandler Left, MouseEventHandler Right, MouseEventHandler Middle)
        {
            switch (e.Button)
            {
                case MouseButtons.Left: return Left;
                case MouseButtons.Right: return Right;
                case MouseButtons.Middle: return Middle;
            }
            return null;
        }

        static void Raise(MouseEventHandler Handler, object sender, MouseEventArgs e)
        {
            if (Handler != null) Handler(sender, e);
        }
    }
}
