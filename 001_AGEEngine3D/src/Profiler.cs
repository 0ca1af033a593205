/*
 * Times named code sections each frame and builds text rows of average, minimum and maximum
 * self-time percentages, which are drawn on screen along with the frame rate. ProfileInit must be
 * called first to size the fixed sample and history tables. Each frame, ProfileStartTime marks the
 * start, matched ProfileBegin and ProfileEnd calls time the sections, and FinishProfile turns the
 * samples into text and clears them. Nesting is inferred at ProfileEnd from which other sections
 * are still open, so a parent's self time excludes its children. RenderOpenGL prints the most
 * recent rows.
 */
#define WIN32 

using System;
using System.Collections.Generic;

using Microsoft.Samples.DirectX.UtilityToolkit;

using Tao.OpenGl;
using AGE_Engine3D.Math;
using AGE_Engine3D.RenderObjects;
using AGE_Engine3D.Text;

namespace AGE_Engine3D
{
    public class Profiler : IRenderOpenGL
    {
        /// <summary>
        /// Capacity of both tables; ProfileInit replaces this value and reallocates them.
        /// </summary>
        private int NUM_PROFILE_SAMPLE = 50;
        
        /// <summary>
        /// Filled from index 0 with no gaps, so scans stop at the first slot whose IsValid is
        /// false.
        /// </summary>
        private ProfileSample[] Samples = null;
        /// <summary>
        /// Keeps per-name statistics across frames and, unlike Samples, is not cleared by
        /// FinishProfile.
        /// </summary>
        private ProfileSampleHistory[] History = null;

        /// <summary>
        /// Time of the last ProfileStartTime or ProfileInit call; each frame's percentages are
        /// relative to the span from here to FinishProfile.
        /// </summary>
        private double StartProfile = 0.0f;
        private double EndProfile = 0.0f;
        private double ElapsedTime = 0.0f;

        private List<String> ProfileText = null;

        private bool _Isvisible = true;
        public bool IsVisable
        {
            get
            {
                return _Isvisible;
            }
        }

        private AGE_Matrix_44 _WorldMatrix = AGE_Matrix_44.Identity();
        public Profiler()
        {
            ProfileText = new List<String>();
        }


        /// <summary>
        /// Calling this again discards all history as well as the current samples.
        /// </summary>
        public void ProfileInit(int NumberOfProfile)
        {
            NUM_PROFILE_SAMPLE = NumberOfProfile;

            Samples = new ProfileSample[NUM_PROFILE_SAMPLE];
            History = new ProfileSampleHistory[NUM_PROFILE_SAMPLE];

            for (int i = 0; i < NUM_PROFILE_SAMPLE; i++)
            {
                Samples[i].IsValid = false;
                History[i].IsValid = false;
            }

            StartProfile = DXTimer.GetTime();
        }

        public void ProfileStartTime()
        {
            StartProfile = DXTimer.GetTime();
        }

        /// <summary>
        /// Reusing a name adds to the existing slot, so several calls in one frame accumulate into
        /// one entry and ProfileInstance counts them, while the start time restarts on each call. A
        /// new name takes the first free slot, or is dropped with a console message when the table
        /// is full.
        /// </summary>
        public void ProfileBegin(String Name)
        {
            int i = 0;

            while ( (i < NUM_PROFILE_SAMPLE) && Samples[i].IsValid == true )
            {
                if (Samples[i].Name == Name)
                {
                    Samples[i].OpenProfiles++;
                    Samples[i].ProfileInstance++;
                    Samples[i].StartTime = DXTimer.GetTime();

                    // A second Begin for the same name before its End is reported, and the earlier
                    // start time is overwritten.
                    if (Samples[i].OpenProfiles > 1 ) Console.WriteLine("Max 1 Open At Once");
                    return;
                }

                i++;
            }

            if (i >= NUM_PROFILE_SAMPLE)
            {
                Console.WriteLine("Exceeded Max Available Profile Samples");
                return;
            }

            Samples[i].Name = Name;
            Samples[i].IsValid = true;
            Samples[i].OpenProfiles = 1;
            Samples[i].ProfileInstance = 1;
            Samples[i].Accumulator = 0.0f;
            Samples[i].StartTime = DXTimer.GetTime();
            Samples[i].ChildrenSampleTime = 0.0f;
        }

        /// <summary>
        /// Closes the named section, then picks as its parent the still-open section with the
        /// latest start time; ties go to the later slot because of &gt;=. NumParents counts every
        /// open section and later sets the row's indentation. A name with no valid slot is ignored.
        /// </summary>
        public void ProfileEnd(String Name)
        {
            int i = 0;
            uint NumParents = 0;

            while ( (i < NUM_PROFILE_SAMPLE) && (Samples[i].IsValid == true) )
            {
                if ( Samples[i].Name == Name)
                {
                    int j = 0;
                    int ParentIndex = -1;
                    
                    double EndTime = DXTimer.GetTime();
                    
                    // Decremented before the parent scan, so the section does not count as its own
                    // parent.
                    Samples[i].OpenProfiles--;

                    // The scan stops at the first invalid slot or at the end of a full table.
                    while ((j < NUM_PROFILE_SAMPLE) && (Samples[j].IsValid == true))
                    {
                        if (Samples[j].OpenProfiles > 0)
                        {
                            NumParents++;

                            if (ParentIndex < 0)
                            {
                                ParentIndex = j;
                            }
                            else if (Samples[j].StartTime >= Samples[ParentIndex].StartTime )
                            {
                                ParentIndex = j;
                            }
                        }

                        j++;
                    }

                    Samples[i].NumParents = NumParents;

                    //subtract this sample's time from parent si that the parent only
                    // gets credit for time not spent actually running in this profile
                    if (ParentIndex >= 0)
                    {
                        // Example: a parent opened at 1.000 s and a child running from 1.002 to
                        // 1.005 s add 0.003 to the parent's ChildrenSampleTime, which
                        // GetProfileData subtracts from the parent's accumulated time.
                        Samples[ParentIndex].ChildrenSampleTime += EndTime - Samples[i].StartTime;
                    }

                    Samples[i].Accumulator += EndTime - Samples[i].StartTime;
                    return;
                }
                i++;
            }
        }

        public void FinishProfile()
        {
            GetProfileData();
            
        }

        /// <summary>
        /// Every valid sample is written out as a row and then all slots are invalidated, so the
        /// next frame's ProfileBegin calls fill the table again from slot 0.
        /// </summary>
        private void GetProfileData()
        {
            ProfileText.Clear();

            int i = 0;

            EndProfile = DXTimer.GetTime();
            ElapsedTime = EndProfile - StartProfile;
            double InvElapsedTime = 1.0f / ElapsedTime;

            ProfileText.Add("  Ave |  Min |  Max |  # | Profile Name ");
            ProfileText.Add("---------------------------------------------------------------------");

            while ( (i < NUM_PROFILE_SAMPLE) && (Samples[i].IsValid == true) )
            {
                if (Samples[i].OpenProfiles < 0)
                {
                    Console.WriteLine("ProfileEnd() called Without a ProfileBegin()");
                }
                else if (Samples[i].OpenProfiles > 0)
                {
                    Console.WriteLine("ProfileBegin() called Without a ProfileEnd()");
                }

                double SelfTime = Samples[i].Accumulator - Samples[i].ChildrenSampleTime;
                // Example: 0.02 s elapsed gives InvElapsedTime 50; a sample with 0.006 s
                // accumulated and 0.002 s in children has self time 0.004, and 0.004 * 50 * 100 =
                // 20 percent.
                double Percentage = SelfTime * InvElapsedTime * 100.0f;
                StoreProfileInHistory(Samples[i].Name, Percentage);
                double CurrAve=0, CurrMin=0, CurrMax=0;
                GetProFileFromHistory(Samples[i].Name, out CurrAve, out CurrMin, out CurrMax);
                String SampleTime = CurrAve.ToString(" #00.0 ") + "|" + 
                                                        CurrMin.ToString(" #00.0 ") + "|" +
                                                        CurrMax.ToString(" #00.0 ") + "|" +
                                                        Samples[i].ProfileInstance.ToString(" 00 ") + "|";

                // Two spaces for each section that was open when this one last ended, so nested
                // rows are indented under their parents.
                for (int j = 0; j < Samples[i].NumParents; j++)
                {
                    SampleTime += "  ";
                }

                SampleTime += Samples[i].Name;
                ProfileText.Add(SampleTime);
                i++;
            }

            i = 0;

            // Clears the whole table, not only the valid prefix.
            for (; i < NUM_PROFILE_SAMPLE; i++)
            {
                Samples[i].IsValid = false;
            }
        }

        /// <summary>
        /// Keeps a running mean over every frame in which the name has appeared. Example: Ave 20
        /// after one frame and a new value of 30 gives (20 * 1 + 30) / 2 = 25 with NumCalc 2.
        /// </summary>
        private void StoreProfileInHistory(string Name, double percent)
        {
            int i = 0;
            double OldRatio;
            double NewRatio = 0.8f * ElapsedTime;

            if (NewRatio > 1.0f) 
                NewRatio = 1.0f;

            OldRatio = 1 - NewRatio;

            while ( (i < NUM_PROFILE_SAMPLE) && (History[i].IsValid == true))
            {
                if (History[i].Name == Name)
                {
                    History[i].Ave = ((History[i].Ave * History[i].NumCalc) + percent) / (History[i].NumCalc + 1);
                    History[i].NumCalc++;

                    if (percent < History[i].Min )
                        History[i].Min = percent ;

                    if (percent > History[i].MAx )
                        History[i].MAx = percent ;

                    return;
                }

                i++;
            }

            if (i < NUM_PROFILE_SAMPLE)
            {
                History[i].Name = Name;
                History[i].IsValid = true;
                // On first sight of a name, all three statistics start at that frame's value,
                // which counts as the first frame of the running mean.
                History[i].Ave = History[i].Min = History[i].MAx = percent;
                History[i].NumCalc = 1;
            }
            else
            {
                Console.WriteLine("Exceeded Max Available Profile Samples");
            }
        }

        /// <summary>
        /// Scans every slot instead of stopping at the first invalid one, and returns zeros when
        /// the name has no history.
        /// </summary>
        private void GetProFileFromHistory(String Name, out double Ave, out double Min, out double Max)
        {
            int i = 0;

            for (; i < NUM_PROFILE_SAMPLE; i++)
            {
                if (History[i].IsValid == true &&
                    (History[i].Name == Name))
                {
                    Ave = (History[i].Ave);
                    Min = (History[i].Min);
                    Max = (History[i].MAx);
                    return;
                }
            }


            Ave = Min = Max = 0.0;
        }


        /// <summary>
        /// Uses the Verdana font from ResourceManager, starts at the top edge given by
        /// SceneGraph.ScreenHeight, and steps down one row per line.
        /// </summary>
        public void RenderOpenGL()
        {
            if (ProfileText != null)
            {
                IFont TempFont = ResourceManager.GetFont("Verdana");

                // Row spacing is 1.25 times the font's character height.
                float Width = TempFont.CharHeight;
                float Height = Width * 1.25f;

                Gl.glMatrixMode(Gl.GL_MODELVIEW);
                Gl.glLoadIdentity();

                Gl.glTranslatef(0, SceneGraph.ScreenHeight, 0);

                Gl.glColor4f(1.0f, 1.0f, 1.0f, 1.0f);

                Gl.glTranslatef(0, -13, 0);
                // The later translations come after this scale, so each step of -Height moves 20
                // times Height in the units before scaling.
                Gl.glScalef(20.0f, 20.0f, 1.0f);

                if (ProfileText.Count > 0)
                {
                    if (TempFont != null)
                    {
                        foreach (String temp in ProfileText)
                        {
                            TempFont.glPrint(temp);
                            Gl.glTranslatef(0, -Height, 0);
                        }
                    }
                }

                TempFont.glPrint("---------------------------------------------------------------------");

                Gl.glTranslatef(0, -Height, 0);

                TempFont.glPrint("Frames Per Second :" + DXTimer.lastFrameRate);

                Gl.glTranslatef(0, -Height, 0);

                // GetElapsedTime is converted to milliseconds, and the #### format below prints it
                // as a whole number.
                double ElapsedTime = System.Math.Round(DXTimer.GetElapsedTime() * 1000, 1);

                TempFont.glPrint("Elapsed Time (ms)  :" + ElapsedTime.ToString("####"));
            }
        }

        
    };

}
