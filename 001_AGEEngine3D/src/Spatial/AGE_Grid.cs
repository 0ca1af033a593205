/*
 * Holds grid defaults: units of 10 and 1, a 100 by 100 size at the origin, and red and green for
 * the X and Y axes.
 */
using System;
using AGE_Engine3D.Math;
using AGE_Engine3D.RenderObjects;

namespace AGE_Engine3D.Spatial
{
   class AGE_GRID
   {
      private Single MajorUnit = 10;
      private Single MinorUnit = 1;
      private AGE_Vector3Df Size = new AGE_Vector3Df(100,100,0);
      private AGE_Vector3Df Orgin = new AGE_Vector3Df(0,0,0);
      private AGE_Color4f X_AxisColor = new AGE_Color4f(1.0f,0.0f,0.0f,1.0f);
      private AGE_Color4f Y_AxisColor = new AGE_Color4f(0.0f,1.0f,0.0f,1.0f);


   }
}
