/// <summary>
/// Upgrades the lottery deals before a campaign battle. Every value can be dealt, so there are no
/// others.
/// </summary>
public enum AbilityUpgrade
{
	FIRE,
	WALL,
	ELECTRIC_FENCE,
	HP,
	DAMAGE,
	CANNON_AREA,
	SLOW_MOVEMENT,
	CLOUD_REMOVE
}
