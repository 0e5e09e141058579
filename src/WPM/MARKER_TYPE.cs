/*
 * Marker shapes: a circle, a projected circle, or a quad.
 */
namespace WPM
{
    public enum MARKER_TYPE
    {
        CIRCLE,
        CIRCLE_PROJECTED,
        QUAD
    }
}
