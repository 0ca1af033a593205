/*
 * Declares an internal class with no members in the spatial namespace.
 */
using AGE_Engine3D.Math;
using AGE_Engine3D.Text;


namespace AGE_Engine3D.Spatial
{
    class AGE_TEXTSPACE
    {
    }
}
