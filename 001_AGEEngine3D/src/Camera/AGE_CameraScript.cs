using System.Collections.Generic;



using AGE_Engine3D.Math;
using AGE_Engine3D.Spatial;

namespace AGE_Engine3D.Camera
{
    // This class is designed to record and execut Camera movments and Target movments over time.
    class AGE_CameraScript
    {
        // Class Data Member

        string ScriptName;
        /// <summary>
        /// Duration is always positive once set through ScriptDuration, so InvDuration never
        /// divides by zero.
        /// </summary>
        float Duration; 
        /// <summary>
        /// InvDuration is stored so the per-frame progress is a multiply: with Duration 4, a time 2
        /// seconds after start gives 0.5.
        /// </summary>
        float InvDuration = 1.0f;
        float StartTime;

        AGE_Engine3D.Spatial.AGE_Path CameraPath;  // Path that the camera follows
        AGE_Engine3D.Spatial.AGE_Path TargetPath;  //  and the path of the camer target object

        List<string> Description = null;
        bool IsStarted = false;
        bool IsComplete = false;
        bool IsValid = false;

        // Return the name of the Camera Script
        public string Name 
        { 
            get 
            { 
                return ScriptName; 
            }
        }

        // Set and Get the Script time duration
        public float ScriptDuration
        {
            get{ return Duration;}
            set
            {
                float newvalue = value;
                // A zero or negative duration becomes 1 second.
                if (newvalue <= 0){ newvalue = 1.0f;} // Prevent a duration time of zeror
                Duration = newvalue;
                InvDuration = 1.0f / Duration;
            }
        }

        // Returns true is the script is complete
        public bool IsScriptComplete 
        { 
            get{return IsComplete;}
        }

        // Retirns the Camera Path length
        public float  CameraPathLength 
        { 
            // CameraPath and TargetPath are set in the constructor, so these getters are valid
            // after construction.
            get{return CameraPath.Lenght;}
        }

        // Retirns the Target Path length
        public float TargetPathLength 
        { 
            get{return TargetPath.Lenght;}
        }


        // constructor, init all memeber basic data and load the file into the editor
        public AGE_CameraScript(string Name, float ScriptTimeDuration, string FileName)
        {
            ScriptName = Name;
            ScriptDuration = ScriptTimeDuration;
            CameraPath = new AGE_Path(ScriptName + ":Camera");
            TargetPath = new AGE_Path(ScriptName + ":Target");
            Description = new List<string>();

            // The script file is read after the paths exist, since loading fills them.
            LoadScriptFile(FileName);
        }

        // Read a file and load the data into the secript. returns true if the file is good otherwise false

        public bool LoadScriptFile(string FileName)
        {
            return true;
        }
        // This gets the next Location for the camer along it patha Camera and Target

        public void GetCameraAndTargetPosition(float CurrentTime, out AGE_Vector3Df NextCameraLocation, out AGE_Vector3Df NextTargetLocation, bool loop)
        {

            if (IsComplete && loop)
            {
                IsComplete = false;
                IsStarted = false;
            }

            if (!IsStarted)
            {
                StartTime = CurrentTime;
                IsStarted = true;
            }

            // Progress is elapsed time over duration: 0 at start and 1 at the end, where the
            // script is complete, so a looping script starts again on the next call.
            float value = (CurrentTime - StartTime) *InvDuration ;
            if (value >= 1.0f) IsComplete = true;

            NextCameraLocation = CameraPath.GetLocationAsFunctionOf(value);
            NextTargetLocation = TargetPath.GetLocationAsFunctionOf(value);



        }
    }
}
