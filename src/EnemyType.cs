/// <summary>
/// Kinds of enemy soldiers. The names are also the keys of the tips shown the first time each
/// special kind appears.
/// </summary>
public enum EnemyType
{
	SOLDIER,
	NEUTRAL,
	BOMBER,
	TWO_GUN,
	ARMORED,
	PARATROOPER,
	MISSILE
}
