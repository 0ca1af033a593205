/*
 * Stores an ordered polyline of 3D points and finds positions along it by distance travelled. The
 * total length is cached and recomputed lazily after points are added or removed.
 * GetLocationAsFunctionOf scales a clamped 0..1 parameter by that length, and GetLocationAt walks
 * the segments to interpolate the point.
 */
using System;
using System.Collections.Generic;
using AGE_Engine3D.Math;
using AGE_Engine3D.RenderObjects;

namespace AGE_Engine3D.Spatial
{
   public class AGE_Path
   {
      /// <summary>
      /// -1 marks the length as not yet computed.
      /// </summary>
      private Single PathLenght = -1;
      private List<AGE_Vector3Df> PathPoints = null;
      private String PathName  = "";
      private Boolean IsPathChanged = false;
      private AGE_Color4f MyColor = new AGE_Color4f(1.0f,0f,0f,1.0f);

      public Single Lenght
      {
         get
         {
            if (PathLenght==-1 || IsPathChanged)
            {
               if (PathPoints.Count>1)
               {
                  PathLenght = 0;
                  //Calculate the Lenght of the Path
                  for (Int32 cnt=1;cnt<PathPoints.Count;cnt++)
                  {
                     AGE_Vector3Df Delta = PathPoints[cnt]-PathPoints[cnt-1];
                     PathLenght += Delta.Mag();
                  }
                  IsPathChanged = false;
               }
               else
               {
                  // With fewer than two points there is no segment, so the length stays -1.
                  PathLenght = -1;
               }
            }
            return (PathLenght);
         }
      }
      public Int32 Count
      {
         get { return(PathPoints.Count); }
      }
      public AGE_Path(String Name)
      {
         PathName = Name;
         PathPoints = new List<AGE_Vector3Df>();
      }
      public void AddPoint(AGE_Vector3Df NewPoint)
      {
         PathPoints.Add(NewPoint);
         IsPathChanged = true;
      }
      public Boolean RemovePointAt(Int32 PointIndex)
      {
         if (PointIndex<0 || PointIndex >=PathPoints.Count)
            return(false);
         else
         {
            PathPoints.RemoveAt(PointIndex);
            IsPathChanged = true;
            return (true);
         }
      }
      public AGE_Vector3Df GetLocationAt(Single Distance)
      {
         AGE_Vector3Df Result = new AGE_Vector3Df();
         if (Count==0) // Empty Path
            return Result;
         if (Count==1) // Only one point in the Path
            return(PathPoints[0]);
         // Distances at or past the end clamp to the last point; the length here is at least 0
         // because Count is at least 2.
         if (Lenght<=Distance) // Return the last Point in the Path
            return(PathPoints[Count-1]);
         
         Single Dist = 0.0f;
         for (int cnt=1;cnt<Count;cnt++)
         {
            AGE_Vector3Df Delta = PathPoints[cnt]-PathPoints[cnt-1];
            // For points (0,0,0), (10,0,0), (10,5,0) and Distance 12, the first segment ends at 10
            // and the second reaches 15 > 12. Left is then 2, giving (10,2,0).
            if (Delta.Mag()+Dist>Distance)
            {
               // Found the correct Path segment
               Single Left = Distance-Dist;
               Result = PathPoints[cnt-1]+Delta.UnitVector()*Left;
               break;
            }
            Dist+=Delta.Mag();
         }
         return (Result);
      }
      public AGE_Vector3Df GetLocationAsFunctionOf(Single t)
      {
         
         // After clamping, t=0.5 on a 15-unit path asks GetLocationAt for distance 7.5.
         if (t<0.0f) t = 0f;
         if (t>1.0f) t = 1.0f;
         // T is Length dependent...
         Single Distance = t*Lenght;
         return(GetLocationAt(Distance));
      }

   }
}
