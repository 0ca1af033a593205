/*
 * Turns a Windows font into 3D polygon display lists, one per character code 0–255, and keeps each
 * glyph's metrics. Strings are printed by setting the list base and calling the lists with the
 * byte value of each character. Alignment shifts the start left by the summed advance widths.
 * BuildFont must run before glPrint or GetStringLength, because gmf is null until then. KillFont
 * or Dispose frees the lists.
 */
using System;
using Tao.OpenGl;
using Tao.Platform.Windows;


namespace AGE_Engine3D.Text
{
    public class OutLineTypeFont : IFont, IDisposable
    {
        private string _FontName = "";
        /// <summary>
        /// The value stays -1 until BuildFont reserves the lists.
        /// </summary>
        private int FontBasePtr = -1;
        private Gdi.GLYPHMETRICSFLOAT[] gmf = null;
        private FontAlign _Alignment = FontAlign.LEFT;
        /// <summary>
        /// This holds the tallest glyph black box, found in BuildFont and returned by CharHeight.
        /// </summary>
        private float MaxHieght = 0;
        public OutLineTypeFont()
        {
        }

        public string FontName
        {
            get
            {
                return _FontName;
            }
        }

        public FontAlign Alignment
        {
            get
            {
                return _Alignment;
            }
            set
            {
                _Alignment = value;
            }
        }

        public float CharHeight
        {
            get
            {
                return MaxHieght;
            }
        }

        public bool BuildFont(IntPtr hDC, string FontTypeName, int Height, int Width, int AngleOfEscapement, int OrientationAngle, int FontWieght, bool IsItalic, bool IsUnderline, bool IsStrikeout)
        {
            bool ValuetoReturn = false;
            _FontName = FontTypeName;
            IntPtr hFont = IntPtr.Zero;
            IntPtr hOldFont = IntPtr.Zero;
            // Reserves 256 consecutive list ids, so character code c is drawn by list FontBasePtr
            // + c.
            FontBasePtr = Gl.glGenLists(256);
            gmf = new Gdi.GLYPHMETRICSFLOAT[256];

            try
            {
                // A negative height asks GDI to match the character height rather than the cell
                // height.
                hFont = Gdi.CreateFont(-Height,
                    Width, AngleOfEscapement,
                    OrientationAngle, FontWieght,
                    IsItalic, IsUnderline,
                    IsStrikeout, 0,
                    Gdi.OUT_TT_PRECIS,
                    Gdi.CLIP_DEFAULT_PRECIS,
                    Gdi.ANTIALIASED_QUALITY,
                    Gdi.DEFAULT_PITCH,
                    FontName);

                // The font must be selected into the DC for the outline call to read it; the old
                // font is kept for restoring.
                hOldFont = Gdi.SelectObject(hDC, hFont);

                // The 0.2 extrusion gives each glyph depth, and filled polygons are produced; each
                // glyph's metrics go into gmf.
                ValuetoReturn = Wgl.wglUseFontOutlinesA(hDC, 0, 256, FontBasePtr, 0.0f, .2f, Wgl.WGL_FONT_POLYGONS, gmf);

                foreach (Gdi.GLYPHMETRICSFLOAT k in gmf)
                {
                    // This keeps the maximum: black-box heights 0.6, 0.72 and 0.7 give 0.72.
                    if (k.gmfBlackBoxY > MaxHieght) MaxHieght = k.gmfBlackBoxY;
                }
            }
            catch
            {
                // When an exception occurs, the reserved list ids are freed.
                if (FontBasePtr != (-1))
                {
                    Gl.glDeleteLists(FontBasePtr, 256);
                }
            }
            finally
            {
                // The lists keep their own geometry, so the GDI font handle is released whether or
                // not building succeeded, after the DC gets its old font back.
                if (hFont != IntPtr.Zero)
                {
                    Gdi.SelectObject(hDC, hOldFont);
                    Gdi.DeleteObject(hFont);
                }
            }           
            return ValuetoReturn;
        }

        /// <summary>
        /// Counts as disposing, so a later Dispose does not delete the same list ids again.
        /// </summary>
        public void KillFont()
        {
            Gl.glDeleteLists(FontBasePtr, 256);
            disposed = true;
        }

        public void glPrint(string text)
        {
            float length = 0;

            Gl.glPushMatrix();
            // RIGHT moves left by the whole width so the text ends at the current origin; CENTERED
            // moves half: advances 0.5, 0.6 and 0.4 sum to 1.5 and give -0.75.
            if (_Alignment != FontAlign.LEFT)
            {
                for (int i = 0; i < text.Length; i++)
                {
                    // gmf has 256 entries, so every character code must be below 256.
                    length += gmf[text[i]].gmfCellIncX;
                }
                if (_Alignment == FontAlign.RIGHT)
                {
                    Gl.glTranslatef(-length, 0, 0);
                }

                if (_Alignment == FontAlign.CENTERED)
                {
                    Gl.glTranslatef(-length / 2, 0, 0);
                }
            }

            // Saving the list bit keeps the changed list base from leaking to later drawing.
            Gl.glPushAttrib(Gl.GL_LIST_BIT);
            Gl.glListBase(FontBasePtr);
            byte[] temp = new byte[text.Length];

            // Each character is cut to one byte, matching the 256 lists built.
            for (int k = 0; k < text.Length; k++) temp[k] = (byte)text[k];

            Gl.glCallLists(text.Length, Gl.GL_UNSIGNED_BYTE, temp);
            Gl.glPopAttrib();
            Gl.glPopMatrix();
        }

        public float GetStringLength(string text)
        {
            // A null or empty string returns 0 without touching gmf; otherwise the result is the
            // same width glPrint uses for alignment.
            if (text == null) return 0;
            if (text.Length == 0) return 0;
            float length = 0;

            for (int i = 0; i < text.Length; i++)
            {
                length +=  gmf[text[i]].gmfCellIncX;
            }
            return length;
        }

        public void Dispose()
        {
            // SuppressFinalize runs after cleanup, so the object is not queued for finalization.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool disposed = false;

        private void Dispose(bool disposing)
        {
            // The disposed flag makes repeat calls do nothing, so the lists are deleted once.
            if (!disposed)
            {
                if (disposing)
                {
                    gmf = null;
                }

                // Call the appropriate methods to clean up unmanaged resources here.
                Gl.glDeleteLists(FontBasePtr, 256);
                disposed = true;
            }
        } 
    }
}
