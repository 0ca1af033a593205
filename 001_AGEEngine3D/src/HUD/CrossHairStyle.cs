/*
 * Names five cross-hair styles, numbered from zero, as an enum.
 */
using Tao.OpenGl;

using AGE_Engine3D.Text;
using AGE_Engine3D.Math;

namespace AGE_Engine3D.HUD
{
	public enum CrossHairStyle
	{
		NORMAL = 0,
		SELECT = 1, 
		DRAWING = 2,
		PAN = 3,
		ZOOM = 4

	}
}
