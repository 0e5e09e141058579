/*
 * Edge classifications: normal, non-contributing, same transition, different transition.
 */
namespace WPM.Geom
{
	public enum EdgeType
	{
		NORMAL,
		NON_CONTRIBUTING,
		SAME_TRANSITION,
		DIFFERENT_TRANSITION
    }
}
