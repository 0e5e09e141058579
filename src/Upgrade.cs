/// <summary>
/// What the training window upgrades with coins.
/// </summary>
public enum Upgrade
{
	WALL,
	SOLDIER,
	CANNON
}
