/*
 * Drives the control's protected input handlers directly and checks what reaches a loaded
 * simulation. Key state lands in the simulation's key array, and each mouse event becomes one call
 * on the matching simulation override. A recording subclass turns every mouse call into a short
 * string, so the order and the translated button names can be compared as one list.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace AGE_Engine3D.Tests
{
    public class InputTests
    {
        /// <summary>
        /// Leaves the frame hooks empty and logs only mouse calls, as kind, button name and X.
        /// </summary>
        class RecordingSimulation : BaseSimulation
        {
            public List<string> Calls = new List<string>();
            public override void ProcessStep() { }
            public override void DrawGLScene() { }
            public override void UpdateInput() { }
            public override void UpdateScene() { }
            public override void MouseClick(Point MousePt, MouseButtonPressType PressedButton) { Calls.Add("Click " + PressedButton + " " + MousePt.X); }
            public override void MouseDoulbeClick(Point MousePt, MouseButtonPressType PressedButton) { Calls.Add("DoubleClick " + PressedButton + " " + MousePt.X); }
            public override void MouseDown(Point MousePt, MouseButtonPressType PressedButton) { Calls.Add("Down " + PressedButton + " " + MousePt.X); }
            public override void MouseUp(Point MousePt, MouseButtonPressType PressedButton) { Calls.Add("Up " + PressedButton + " " + MousePt.X); }
            public override void MouseMove(Point MousePt) { Calls.Add("Move " + MousePt.X); }
        }

        /// <summary>
        /// Raises the input events that the window system would raise.
        /// </summary>
        class InputControl : OpenGLControl
        {
            /// <summary>
            /// Raises down, up, click and double click in that order with one argument at (X, 5),
            /// so the expected list repeats that order for each button.
            /// </summary>
            public void Mouse(MouseButtons Button, int X)
            {
                MouseEventArgs E = new MouseEventArgs(Button, 1, X, 5, 0);
                OnMouseDown(E);
                OnMouseUp(E);
                OnMouseClick(E);
                OnMouseDoubleClick(E);
            }
            public void MoveTo(int X) { OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, X, 5, 0)); }
            public void Key(Keys Key, bool Down)
            {
                if (Down) OnKeyDown(new KeyEventArgs(Key)); else OnKeyUp(new KeyEventArgs(Key));
            }
        }

        [Fact]
        public void KeysAndEachMouseButtonReachTheLoadedSimulation()
        {
            using (Form Host = new Form())
            {
                InputControl View = new InputControl { Dock = DockStyle.Fill };
                Host.Controls.Add(View);
                // Showing the form and pumping messages creates the control's window before the
                // simulation is loaded.
                Host.Show();
                Application.DoEvents();
                RecordingSimulation Simulation = new RecordingSimulation();
                View.LoadSimulation(Simulation);

                View.Key(Keys.Space, true);
                // KeyboardKeys is indexed by the Keys value cast to int; key down sets the entry
                // and key up clears it.
                Assert.True(Simulation.KeyboardKeys[(int)Keys.Space]);
                View.Key(Keys.Space, false);
                Assert.False(Simulation.KeyboardKeys[(int)Keys.Space]);

                View.Mouse(MouseButtons.Left, 1);
                View.Mouse(MouseButtons.Right, 2);
                View.Mouse(MouseButtons.Middle, 3);
                View.MoveTo(4);
                // Each MouseButtons value must become its upper-case press type name, events must
                // arrive in the order raised, and X must pass through unchanged.
                Assert.Equal(new[]
                {
                    "Down LEFTBUTTON 1", "Up LEFTBUTTON 1", "Click LEFTBUTTON 1", "DoubleClick LEFTBUTTON 1",
                    "Down RIGHTBUTTON 2", "Up RIGHTBUTTON 2", "Click RIGHTBUTTON 2", "DoubleClick RIGHTBUTTON 2",
                    "Down MIDDLEBUTTON 3", "Up MIDDLEBUTTON 3", "Click MIDDLEBUTTON 3", "DoubleClick MIDDLEBUTTON 3",
                    "Move 4"
                }, Simulation.Calls);
            }
        }
    }
}
