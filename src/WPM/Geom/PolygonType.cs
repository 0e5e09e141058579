/*
 * Marks a polygon as the subject or the clipping operand.
 */
namespace WPM.Geom
{
	public enum PolygonType
	{
		SUBJECT,
		CLIPPING
    }
}
