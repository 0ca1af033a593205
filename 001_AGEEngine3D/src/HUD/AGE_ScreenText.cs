/*
 * Text is queued with AddText and drawn in screen space by RenderOpenGL, which empties the queue
 * after drawing, so text must be added again each frame to stay on screen. Before drawing,
 * CreatMatrixTransform rebuilds the projection only when the SceneGraph screen size differs from
 * the cached size. The projection matrix is pushed and replaced for the text pass and popped at
 * the end.
 */
using System.Collections.Generic;
using Tao.OpenGl;
using Tao.Platform.Windows;

using AGE_Engine3D.Math;
using AGE_Engine3D.RenderObjects;
using AGE_Engine3D.Text;


namespace AGE_Engine3D.HUD
{
    public class AGE_ScreenText : IRenderOpenGL
    {
        private bool _Isvisible = true;
        private AGE_Matrix_44 _WorldMatrix = AGE_Matrix_44.Identity();
        private float FontSize = 20;
        private AGE_Color4f DefaultColor = new AGE_Color4f(1, 0, 0, 1);
        private FontAlign DefaultAlin = FontAlign.LEFT;
        private List<AGE_ScreenTextItem> TextQueue =  new List<AGE_ScreenTextItem>();
        private IFont FontContainer = null;

        private AGE_Matrix_44 ViewMatrix;

        private float CurrentScreenWidth = 0;
        private float CurrentScreenHieght = 0;

        public bool IsVisable { get { return _Isvisible; } }

        /// <summary>
        /// Render the queued screen text, then clear the queue
        /// </summary>
        public void RenderOpenGL()
        {         
            // When hidden or empty, nothing is drawn and the queue is not cleared, so items added
            // while hidden stay queued until a visible render.
            if ((_Isvisible == true) && (TextQueue.Count > 0))
            {
                // Check if the screen has changed.
                CreatMatrixTransform();


                Gl.glMatrixMode(Gl.GL_PROJECTION);
                // This push must be matched by the pop after the loop, which is why the mode is
                // switched back to projection before popping.
                Gl.glPushMatrix();
                Gl.glLoadMatrixf(ViewMatrix.GetListValues());
                Gl.glMatrixMode(Gl.GL_MODELVIEW);
                Gl.glLoadIdentity(); // Reset The Modelview Matrix

                // The font is looked up by name on every render that draws.
                FontContainer = ResourceManager.GetFont("Verdana");
                // Lets loop trgourh the text queue and start rendering
                foreach(AGE_ScreenTextItem TextItem in TextQueue)
                {                 
                    // Lets get the hight of the text
                    float charHieght = FontContainer.CharHeight * TextItem.Size;

                    // Set the start location for the text
                    AGE_Vector3Df LocalLoc = TextItem.Location;
                    // The first line is placed one line height past Location, and each later line
                    // one more. For example, with CharHeight 1 and Size 20, charHieght is 20, so
                    // Location.Y 100 gives lines at 120 and 140.
                    LocalLoc.Y += charHieght;
                    LocalLoc.Z = 1.0f;

                    // Set the bouding box size
                    AGE_Vector3Df LocalSize = new AGE_Vector3Df(charHieght, -charHieght, 1.0f);


                    FontContainer.Alignment = TextItem.Align;

                    Gl.glColor4fv(TextItem.Color.ToArray4f());

                    foreach(string TextPrint in TextItem.TextList)
                    {
                        // Each line loads a fresh world matrix, replacing the modelview rather
                        // than multiplying onto it.
                        Gl.glLoadMatrixf(AGE_Matrix_44.HWorld(ref LocalLoc, ref LocalSize).GetListValues());
                        FontContainer.glPrint(TextPrint);
                        LocalLoc.Y += charHieght;
                    }
                }
                Gl.glMatrixMode(Gl.GL_PROJECTION);
                Gl.glPopMatrix();
                TextQueue.Clear();

            }

        }//end render OpenGl method


        public void AddText(List<string> NewText, AGE_Vector3Df Location)
        {
            // Empty lists are ignored. Each item takes the current default color, alignment and
            // size.
            if (NewText.Count > 0)
            {
                AGE_ScreenTextItem NewTextItem = new AGE_ScreenTextItem();
                NewTextItem.TextList.AddRange(NewText);
                NewTextItem.Location = Location;
                NewTextItem.Color = DefaultColor;
                NewTextItem.Align = DefaultAlin;
                NewTextItem.Size = FontSize;
                TextQueue.Add(NewTextItem);

            }
        }


        public void CreatMatrixTransform()
        {
            // The cached size starts at 0, so the matrix is first built on a call where the scene
            // has a nonzero size.
            if ((CurrentScreenHieght != SceneGraph.ScreenHeight) ||
                (CurrentScreenWidth != SceneGraph.ScreenWidth))
            {
                CurrentScreenHieght = SceneGraph.ScreenHeight;
                CurrentScreenWidth = SceneGraph.ScreenWidth;

                // Create the text render Matrix
                // Create a simple Obtogonal
                AGE_Vector3Df vEye = new AGE_Vector3Df(0.0f, 0.0f, 1.0f);					
                AGE_Vector3Df vCenter = new AGE_Vector3Df(0, 0, -1.0f);						
                AGE_Vector3Df vUpVector = new AGE_Vector3Df(0.0f, 1.0f, 0.0f);	
                AGE_Matrix_44 CameraView = AGE_Matrix_44.HView(ref vEye, ref vCenter, ref vUpVector);
                // The orthographic volume spans 0 to width and 0 to height with depth 0 to 1,
                // combined with a view whose eye is at z 1 looking toward negative z.
                ViewMatrix = AGE_Matrix_44.HOrtho(0, CurrentScreenWidth, 0.0f, CurrentScreenHieght, 0.0f, 1.0f) * CameraView;

            }
        }

    }

    /// <summary>
    /// Holds one queued text block with its own lines, location, color, alignment and size.
    /// </summary>
    class AGE_ScreenTextItem
    {
        public List<string> TextList = new List<string>();
        public AGE_Vector3Df Location;
        public AGE_Color4f Color;
        public FontAlign Align = FontAlign.LEFT;
        public float Size;
    }
}
