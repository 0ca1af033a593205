/*
 * Runs the profiler through timed frames, then captures what its render step prints. A recording
 * font is put in front of the shared font list, and each printed line is parsed as five
 * '|'-separated cells: average, minimum, maximum, count and indented name.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using AGE_Engine3D.Text;
using Xunit;

namespace AGE_Engine3D.Tests
{
    public class ProfilerTests
    {
        /// <summary>
        /// Takes the place of the Verdana font to collect the lines the profiler prints.
        /// </summary>
        class PrintedLines : IFont
        {
            public List<string> Lines = new List<string>();
            public bool BuildFont(IntPtr CurrentDC, string FontName, int Height, int Width, int AngleOfEscapement, int OrientationAngle, int FontWieght, bool IsItalic, bool IsUnderline, bool IsStrikeout) { return true; }
            public void glPrint(string text) { Lines.Add(text); }
            public FontAlign Alignment { get; set; }
            public string FontName { get { return "Verdana"; } }
            public float CharHeight { get { return 1; } }
            public void KillFont() { }
            public void Dispose() { }
        }

        static Dictionary<string, string[]> Report(Profiler Profile)
        {
            PrintedLines Font = new PrintedLines();
            // Inserted at index 0 so it is ahead of any other font in the shared list, and removed
            // in finally so the list is restored even if rendering throws.
            ResourceManager.FontResources.Insert(0, Font);
            try { Profile.RenderOpenGL(); }
            finally { ResourceManager.FontResources.Remove(Font); }
            Dictionary<string, string[]> Rows = new Dictionary<string, string[]>();
            foreach (string Line in Font.Lines)
            {
                string[] Cells = Line.Split('|');
                // Header lines contain "Ave" and are skipped; rows are keyed by the name with its
                // indent trimmed.
                if (Cells.Length == 5 && !Line.Contains("Ave")) Rows[Cells[4].Trim()] = Cells;
            }
            return Rows;
        }

        static void Frame(Profiler Profile, int DrawMs, int OtherMs)
        {
            Profile.ProfileStartTime();
            Profile.ProfileBegin("Frame");
            Profile.ProfileBegin("Draw");
            Thread.Sleep(DrawMs);
            Profile.ProfileEnd("Draw");
            // An empty second Draw sample in each frame makes the per-frame count two.
            Profile.ProfileBegin("Draw");
            Profile.ProfileEnd("Draw");
            Thread.Sleep(OtherMs);
            Profile.ProfileEnd("Frame");
            Profile.FinishProfile();
        }

        [Fact]
        public void NestedSamplesReportAverageMinMaxCountAndIndent()
        {
            Profiler Profile = new Profiler();
            Profile.ProfileInit(10);
            Frame(Profile, 20, 20);
            Frame(Profile, 60, 5);
            Dictionary<string, string[]> Rows = Report(Profile);

            string[] Draw = Rows["Draw"];
            double Ave = double.Parse(Draw[0]), Min = double.Parse(Draw[1]), Max = double.Parse(Draw[2]);
            // Draw sleeps about 20 ms in the first frame and 60 ms in the second, so its minimum
            // and maximum must differ by more than 10.
            Assert.True(Max - Min > 10);
            // With only two frames, the average is the midpoint of their two values.
            Assert.InRange(Ave, (Min + Max) / 2 - 0.1, (Min + Max) / 2 + 0.1);
            Assert.Equal("02", Draw[3].Trim());
            // One nesting level shows as two leading spaces; the top-level Frame has none.
            Assert.Equal("  Draw", Draw[4]);
            Assert.Equal("Frame", Rows["Frame"][4]);
        }

        [Fact]
        public void AFullTableStillClosesItsSamples()
        {
            Profiler Profile = new Profiler();
            // The size given here equals the number of distinct samples, and both samples must
            // still be ended and reported, with Inner nested under Outer.
            Profile.ProfileInit(2);
            Profile.ProfileStartTime();
            Profile.ProfileBegin("Outer");
            Profile.ProfileBegin("Inner");
            Profile.ProfileEnd("Inner");
            Profile.ProfileEnd("Outer");
            Profile.FinishProfile();
            Dictionary<string, string[]> Rows = Report(Profile);
            Assert.Equal("  Inner", Rows["Inner"][4]);
            Assert.Equal("Outer", Rows["Outer"][4]);
        }
    }
}
