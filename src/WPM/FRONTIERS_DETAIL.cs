/*
 * Chooses between two detail levels, Low and High, for frontiers.
 */
namespace WPM
{
    public enum FRONTIERS_DETAIL
    {
        Low,
        High
    }
}
