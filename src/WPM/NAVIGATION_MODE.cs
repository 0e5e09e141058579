/*
 * Chooses whether navigation rotates the earth or rotates the camera.
 */
namespace WPM
{
    public enum NAVIGATION_MODE
    {
        EARTH_ROTATES,
        CAMERA_ROTATES
    }
}
