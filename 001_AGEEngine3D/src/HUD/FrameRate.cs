/*
 * Stores a world transform, a local transform and a visibility flag to satisfy the spatial-node
 * and OpenGL rendering interfaces; each property simply holds what it is given.
 */
using AGE_Engine3D.Spatial;
using AGE_Engine3D.Math;

using Tao.OpenGl;
using AGE_Engine3D.RenderObjects;
using Microsoft.Samples.DirectX.UtilityToolkit;

namespace AGE_Engine3D.HUD
{
    public class FrameRate : ISpatialNode , IRenderOpenGL
    {
        private AGE_Matrix_44 _World_Transform;
        /// <summary>
        /// Independent of LocalTransform: setting either one leaves the other unchanged, and
        /// nothing here combines them.
        /// </summary>
        public AGE_Matrix_44 WorldTransform
        {
            get
            {
                return _World_Transform;
            }
            set
            {
                _World_Transform = value;
            }
        }
        private AGE_Matrix_44 _Local_Transform;
        public AGE_Matrix_44 LocalTransform
        {
            get
            {
                return _Local_Transform;
            }
            set
            {
                _Local_Transform = value;
            }
        }


        private bool _IsVisable;
        /// <summary>
        /// Starts false, the bool default, until a caller sets it.
        /// </summary>
        public bool IsVisable
        {
            get
            {
                return _IsVisable;
            }
            set
            {
                _IsVisable = value;
            }

        }
        
        public void NowScale(AGE_Vector3Df vScale)
        {

        }
        public void NowMove(AGE_Vector3Df vDelta)
        {

        }
        public void NowRotate(AGE_Vector3Df vAxis, float DeltaAngle)
        {

        }
        public void NowRotate(float First_The_Xaxis_Angle, float Next_The_Yaxis_Angle, float Finnaly_The_Zaxis_Angle)
        {

        }


        public void Reset_Default()
        {

        }

        public void RenderOpenGL()
        {

        }
    }
}
