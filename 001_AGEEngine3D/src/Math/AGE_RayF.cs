/*
 * Holds a ray as an origin point and a direction vector.
 */
using System;


namespace AGE_Engine3D.Math
{
    public struct AGE_RayF
    {      
        public AGE_Vector3Df Origin;
        public AGE_Vector3Df Direction;   
    }
}
