/// <summary>
/// Directions for trucks (left, right) and shurikens (the four diagonals).
/// </summary>
public enum Direction
{
	LEFT,
	RIGHT,
	TOP_LEFT,
	TOP_RIGHT,
	DOWN_LEFT,
	DOWN_RIGHT
}
