/*
 * Three quality levels for labels: Low, Medium and High.
 */
namespace WPM
{
    public enum LABELS_QUALITY
    {
        Low,
        Medium,
        High
    }
}
