/*
 * Draws a 2D crosshair overlay in window pixel coordinates on top of the scene. ResizeWindow
 * builds an orthographic matrix sized to the window, and MouseLocation stores the pointer
 * position. RenderOpenGL saves the projection and modelview matrices, loads that matrix and
 * identity, draws full-screen lines and/or a small box depending on CurrentStyle, then restores
 * both matrices. HView is assigned only in ResizeWindow, so it must run before the first render.
 */
using Tao.OpenGl;
using AGE_Engine3D.Math;
using AGE_Engine3D.RenderObjects;

namespace AGE_Engine3D.HUD
{
    public class CrossHair : IRenderOpenGL
    {
        /// <summary>
        /// These start at 1 so the orthographic extent is never zero.
        /// </summary>
        private int ScreenWidth = 1;
        private int ScreenHieght = 1;
        private int Xpos = 0;
        private int YPos = 0;
        private AGE_Matrix_44 HView;
        /// <summary>
        /// This is the half-width of the box in pixels: with the pointer at (100,50) the box runs
        /// from (96,46) to (104,54).
        /// </summary>
        private int Appature = 4;
        private bool IsVisable = true;

        public CrossHairStyle CurrentStyle = CrossHairStyle.NORMAL;
        public void RenderOpenGL()
        {
            if (IsVisable)
            {
                Gl.glMatrixMode(Gl.GL_PROJECTION);
                Gl.glPushMatrix();
                // With HView loaded, vertex coordinates are pixels.
                Gl.glLoadMatrixf(HView.GetListValues());
                Gl.glMatrixMode(Gl.GL_MODELVIEW);
                Gl.glPushMatrix();
                Gl.glLoadIdentity();
                Gl.glColor4f(0, 0, 0, 1.0f);
                Gl.glLineWidth(1);
                Gl.glDisable(Gl.GL_LINE_SMOOTH);

                // Each segment stops one pixel short of the pointer, which leaves a gap at the
                // centre: with Xpos 100 the horizontal pieces cover 0–99 and 101–width-1.
                if ((CurrentStyle == CrossHairStyle.NORMAL) || (CurrentStyle == CrossHairStyle.PAN) || (CurrentStyle == CrossHairStyle.DRAWING))
                {
                    Gl.glBegin(Gl.GL_LINES);
                    Gl.glVertex3i(0, YPos, 0);
                    Gl.glVertex3i(Xpos - 1, YPos, 0);//Line 1
                    Gl.glVertex3i(Xpos + 1, YPos, 0);
                    Gl.glVertex3i(ScreenWidth - 1, YPos, 0);//Line 2
                    Gl.glVertex3i(Xpos, 0, -1);
                    Gl.glVertex3i(Xpos, YPos - 1, 0);//Line 3
                    Gl.glVertex3i(Xpos, YPos + 1, 0);
                    Gl.glVertex3i(Xpos, ScreenHieght - 1, 0);//Line4
                    Gl.glEnd();
                }
                // The box is drawn for every style except ZOOM and DRAWING, so NORMAL and PAN get
                // both lines and box.
                if ((CurrentStyle != CrossHairStyle.ZOOM) && (CurrentStyle != CrossHairStyle.DRAWING))
                {
                    Gl.glBegin(Gl.GL_LINE_LOOP);
                    Gl.glVertex3i(Xpos - Appature, YPos - Appature, 0);
                    Gl.glVertex3i(Xpos - Appature, YPos + Appature, 0);
                    Gl.glVertex3i(Xpos + Appature, YPos + Appature, 0);
                    Gl.glVertex3i(Xpos + Appature, YPos - Appature, 0);
                    Gl.glEnd();
                }
            }

            // Modelview was pushed last, so it is popped first, then projection, restoring what
            // the scene had.
            Gl.glMatrixMode(Gl.GL_MODELVIEW);
            Gl.glPopMatrix();
            Gl.glMatrixMode(Gl.GL_PROJECTION);
            Gl.glPopMatrix();
        }

        public void MouseLocation(int Mouse_X, int Mouse_Y)
        {
            // No clamping is applied; values are used directly as pixel coordinates under HView.
            Xpos = Mouse_X;
            YPos = Mouse_Y;
        }

        public void ResizeWindow(int NewWidth, int NewHeight)
        {
            ScreenWidth = NewWidth;
            ScreenHieght = NewHeight;
            // A zero or negative size becomes 1 pixel.
            if (ScreenHieght <= 0) ScreenHieght = 1;
            if (ScreenWidth <= 0) ScreenWidth = 1;
            // The x range is 0 to width-1 and the depth range 0 to 100; an 800x600 window gives
            // 0–799 by 0–599.
            HView = AGE_Matrix_44.HOrtho(0, ScreenWidth-1, 0, ScreenHieght-1, 0.0f, 100.0f);
        }
    }
}
