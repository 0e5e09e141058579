/*
 * Editor operation states: selection, reshape, create, undo and confirm.
 */
namespace WPM_Editor
{
    public enum OPERATION_MODE
    {
        SELECTION,
        RESHAPE,
        CREATE,
        UNDO,
        CONFIRM

    }

}
