/*
 * Selects whether editing targets countries or provinces.
 */
namespace WPM_Editor
{
    public enum EDITING_MODE
    {
        COUNTRIES,
        PROVINCES
    }

}
