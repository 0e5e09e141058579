/*
 * Picks the high-definition or low-definition country data being edited.
 */
namespace WPM_Editor
{
    public enum EDITING_COUNTRY_FILE
    {
        COUNTRY_HIGHDEF,
        COUNTRY_LOWDEF
    }

}
