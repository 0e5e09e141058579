// Stand-in for 2D Toolkit's tk2dTextMesh: holds its text.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	private string meshText = "";

	public string text
	{
		get { return meshText; }
		set { meshText = value; }
	}
}
