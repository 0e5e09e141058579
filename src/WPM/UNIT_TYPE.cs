/*
 * Coordinate units: degrees, decimal degrees, or sphere coordinates.
 */
namespace WPM
{
    public enum UNIT_TYPE
    {
        Degrees,
        DecimalDegrees,
        SphereCoordinates
    }
}
