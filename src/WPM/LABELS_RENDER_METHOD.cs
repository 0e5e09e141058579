/*
 * Selects how labels render: blended, or in world space.
 */
namespace WPM
{
    public enum LABELS_RENDER_METHOD
    {
        Blended,
        WorldSpace
    }
}
