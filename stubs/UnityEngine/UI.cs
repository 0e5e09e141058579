// Stand-in for UnityEngine.UI: Graphic, Text, Image, Selectable, Button (plain state holders).
namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		Color graphicColor = Color.white;

		public Color color
		{
			get { return graphicColor; }
			set { graphicColor = value; }
		}
	}

	public class Text : Graphic
	{
		string content = "";
		int size = 14;

		public string text
		{
			get { return content; }
			set { content = value; }
		}

		public int fontSize
		{
			get { return size; }
			set { size = value; }
		}
	}

	public class Image : Graphic
	{
		float fill = 1f;

		public float fillAmount
		{
			get { return fill; }
			set { fill = Mathf.Clamp01(value); }
		}
	}

	public class Selectable : MonoBehaviour
	{
		bool isInteractable = true;

		public bool interactable
		{
			get { return isInteractable; }
			set { isInteractable = value; }
		}

		// The Image on the same GameObject.
		public Image image
		{
			get { return GetComponent<Image>(); }
		}
	}

	/// <summary>
	/// This Button has no onClick event, unlike Unity's Button, which invokes its onClick listeners
	/// when pressed.
	/// </summary>
	public class Button : Selectable
	{
	}
}
