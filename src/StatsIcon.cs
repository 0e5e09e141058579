using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One stat of the training window: an icon with its value beside it.
/// </summary>
public class StatsIcon : MonoBehaviour
{
	public Text textValue;

	public void Init(string value)
	{
		textValue.text = value;
	}
}
