/*
 * Reshape actions available for a mount point: move or delete.
 */
namespace WPM_Editor
{
    public enum RESHAPE_MOUNT_POINT_TOOL
    {
        MOVE,
        DELETE
    }

}
