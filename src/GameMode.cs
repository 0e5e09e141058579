/// <summary>
/// The two ways to play: the campaign over the world's countries and the endless challenge.
/// </summary>
public enum GameMode
{
	CAMPAIGN,
	CHALLENGE
}
