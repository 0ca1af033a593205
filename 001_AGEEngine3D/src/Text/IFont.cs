/*
 * Declares three text alignment values and a disposable font contract. A font is built from a
 * device context with size, angle, weight and style settings and reports success. It prints text
 * through glPrint, exposes its alignment, name and character height, and is released by KillFont.
 */
using System;

using System.Drawing;
using AGE_Engine3D.Math;

namespace AGE_Engine3D.Text
{
    public enum FontAlign
    {
        LEFT = 0,
        CENTERED = 1, 
        RIGHT = 2
    }

    /// <summary>
    /// /////////////////////////////////////////////////
    /// Font intereface
    /// </summary>
    public interface IFont : IDisposable
    {
            bool BuildFont(IntPtr CurrentDC,
                          string FontName,
                          int Height,
                          int Width,
                          int AngleOfEscapement,
                          int OrientationAngle,
                          int FontWieght,
                          bool IsItalic,
                          bool IsUnderline, 
                          bool IsStrikeout);
            void glPrint(string text);
            FontAlign Alignment { get; set;}
            string FontName { get; }
            float CharHeight { get;}
            void KillFont();

    }


}
