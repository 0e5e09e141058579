/// <summary>
/// State of the current battle. OVER comes first so it is the state before any battle: STARTING
/// would keep the lottery slots from being bought.
/// </summary>
public enum GameStatus
{
	OVER,
	STARTING,
	STARTED
}
