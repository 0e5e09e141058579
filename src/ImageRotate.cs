/*
 * Drifts a UI element diagonally by one unit per frame on each axis, bouncing inside a box of plus
 * or minus MAX_X by MAX_Y around its anchor; Start picks a random direction per axis.
 */
using UnityEngine;

public class ImageRotate : MonoBehaviour
{
	public int MAX_X = 900;
	public int MAX_Y = 100;

	private bool movingUp = true;
	private bool movingRight = true;

	void Start()
	{
		if (Random.Range(0, 2) == 0)
			movingUp = false;
		if (Random.Range(0, 2) == 0)
			movingRight = false;
	}

	void Update()
	{
		Vector2 position = GetComponent<RectTransform>().anchoredPosition;

		float dX = 1;
		float dY = 1;

		if (!movingRight) dX = -dX;
		// A direction flips when the step reaches a bound, but this frame still moves: at x = 899
		// moving right, 900 reaches MAX_X, so x becomes 900 and the next frame moves left.
		if (position.x + dX >= MAX_X || position.x + dX <= -MAX_X) movingRight = !movingRight;

		if (!movingUp) dY = -dY;
		if (position.y + dY >= MAX_Y || position.y + dY <= -MAX_Y) movingUp = !movingUp;

		// The step isn't scaled by frame time, so speed follows the frame rate.
		GetComponent<RectTransform>().anchoredPosition = new Vector2(position.x + dX, position.y + dY);
	}
}
