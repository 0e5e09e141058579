// Stand-in for 2D Toolkit's tk2dBaseSprite and tk2dSprite: a sprite that keeps its sprite name, colour, scale and flip.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	// The name given to the last SetSprite call (null until then).
	public string spriteName;

	private Color spriteColor = Color.white;
	private Vector3 spriteScale = Vector3.one;
	private bool flipX;

	public Color color
	{
		get { return spriteColor; }
		set { spriteColor = value; }
	}

	public Vector3 scale
	{
		get { return spriteScale; }
		set { spriteScale = value; }
	}

	public bool FlipX
	{
		get { return flipX; }
		set { flipX = value; }
	}

	public void SetSprite(string spriteName)
	{
		this.spriteName = spriteName;
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}
