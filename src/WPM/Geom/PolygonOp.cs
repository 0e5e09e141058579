/*
 * Boolean polygon operations: union, intersection, difference or exclusive or.
 */
namespace WPM.Geom
{
	public enum PolygonOp
	{
		UNION,
		INTERSECTION,
		DIFFERENCE,
		XOR
    }
}
