/*
 * Declares a scene node that draws itself through OpenGL. It holds world and local transforms and
 * a visibility flag, and it offers scaling, moving, rotating about an axis or by three angles, and
 * a reset.
 */
using AGE_Engine3D.Math;
using AGE_Engine3D.RenderObjects;

namespace AGE_Engine3D.Spatial
{
    public interface ISpatialNode : IRenderOpenGL
    {
        AGE_Matrix_44 WorldTransform { get; set; }
        AGE_Matrix_44 LocalTransform { get; set; }
        bool IsVisable { get; set; }

        void NowScale(AGE_Vector3Df vScale);
        void NowMove(AGE_Vector3Df vDelta);
        void NowRotate(AGE_Vector3Df vAxis, float DeltaAngle);
        void NowRotate(float First_The_Xaxis_Angle, float Next_The_Yaxis_Angle, float Finnaly_The_Zaxis_Angle);
        void Reset_Default();
    }
}
