/*
 * Declares a physics class holding one private spatial-node reference, initially null.
 */
using Tao.OpenGl;
using AGE_Engine3D.Math;
using AGE_Engine3D.Spatial;

namespace AGE_Engine3D.Physics
{
    public class IPhysicalNode
    {
        private ISpatialNode ModelReference = null;
    }
}
