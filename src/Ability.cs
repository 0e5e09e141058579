/// <summary>
/// Abilities a supply truck can drop. Every value can drop, so there are no others.
/// </summary>
public enum Ability
{
	ELECTRIC_FENCE,
	FIRE,
	HEAL,
	MINUS_ONE,
	SHUFFLE,
	WALL,
	WALL_HEAL
}
