/*
 * Reshape actions available for a city: move it or delete it.
 */
namespace WPM_Editor
{
    public enum RESHAPE_CITY_TOOL
    {
        MOVE,
        DELETE
    }

}
