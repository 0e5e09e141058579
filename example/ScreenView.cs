/*
 * Builds a plain-text snapshot of the current screen. The snapshot has a header with the scene
 * name and time, then the visible texts, the buttons with their states and commands, and the first
 * globe's non-grey country colours. After those come the open native popups, the enabled box
 * colliders with positions, and the native records. Visible filters Engine.Objects before anything
 * is listed. The static recordsShown counter makes each Render list only the records added since
 * the previous call; Reset sets it back to zero, so the next Render lists them all again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// What a person would see: the scene, the texts and buttons on screen, the open native popups, and the
	/// touchable sprites with their names and positions.
	/// </summary>
	public static class ScreenView
	{
		/// <summary>
		/// Index of the first record in NativeHost.Records not yet printed; only Render advances
		/// it.
		/// </summary>
		static int recordsShown;

		public static string Render()
		{
			StringBuilder screen = new StringBuilder();
			screen.AppendLine("== " + Engine.SceneName + " at " + Format(Time.time) + " s");
			List<GameObject> visible = Engine.Objects.Where(Visible).ToList();

			// Disabled texts and texts with alpha at or below 0.01 are left out as invisible.
			foreach (Text text in visible.Select(o => o.GetComponent<Text>()).Where(t => t != null && t.enabled && t.color.a > 0.01f))
			{
				// A button's own label is skipped here because the button line prints it. For a
				// text whose parent has no Button, Label returns null, so the text is printed.
				if (!string.IsNullOrEmpty(text.text) && Label(text.transform.parent) != text)
					screen.AppendLine("text  " + text.name + ": " + text.text);
			}
			foreach (Button button in visible.Select(o => o.GetComponent<Button>()).Where(b => b != null))
			{
				Text label = Label(button.transform);
				string command;
				Host.ButtonCommands.TryGetValue(button, out command);
				// Falls back to the button's name when it has no label or the label is empty.
				// "(dimmed)" marks an image alpha below 0.99. The click command appears only for
				// buttons registered in Host.ButtonCommands.
				screen.AppendLine("button [" + (label != null && label.text != string.Empty ? label.text : button.name) + "]"
					+ (button.interactable ? string.Empty : " (disabled)") + (button.image != null && button.image.color.a < 0.99f ? " (dimmed)" : string.Empty) + (command != null ? "  click " + command : string.Empty));
			}
			// Only the first visible globe is described.
			WPM.WorldMapGlobe globe = visible.Select(o => o.GetComponent<WPM.WorldMapGlobe>()).FirstOrDefault(g => g != null);
			if (globe != null)
			{
				if (globe.showCountryNames)
					screen.AppendLine("globe shows the country names");
				for (int i = 0; i < globe.countries.Length; i++)
				{
					Color? color = globe.GetCountryColor(i);
					// Countries with no colour or plain grey are skipped.
					if (color.HasValue && !color.Value.Equals(Color.grey))
						screen.AppendLine("country " + globe.countries[i].name + ": " + ColorName(color.Value));
				}
			}
			foreach (string popup in NativeHost.OpenPopups)
				screen.AppendLine("popup " + popup + "  (answer yes|no)");
			foreach (BoxCollider collider in visible.Select(o => o.GetComponent<BoxCollider>()).Where(c => c != null && c.enabled))
			{
				Vector3 p = collider.transform.position;
				tk2dSprite sprite = collider.GetComponent<tk2dSprite>();
				screen.AppendLine("touch " + collider.name + (sprite != null && sprite.spriteName != null ? " [" + sprite.spriteName + "]" : string.Empty)
					+ " at " + Format(p.x) + " " + Format(p.y));
			}
			for (; recordsShown < NativeHost.Records.Count; recordsShown++)
				screen.AppendLine("seen  " + NativeHost.Records[recordsShown]);
			// TrimEnd drops the newline left by the last AppendLine.
			return screen.ToString().TrimEnd();
		}

		/// <summary>A button's own label: the text on its child "Text".</summary>
		static Text Label(Transform button)
		{
			// Null or non-button transforms have no label.
			if (button == null || button.GetComponent<Button>() == null)
				return null;
			// The first child named "Text" wins; if it has no Text component, the result is null.
			for (int i = 0; i < button.childCount; i++)
				if (button.GetChild(i).name == "Text")
					return button.GetChild(i).GetComponent<Text>();
			return null;
		}

		public static void Reset()
		{
			recordsShown = 0;
		}

		/// <summary>Active, and inside the screen: a UI element and each of its parents lie within the canvas.</summary>
		static bool Visible(GameObject go)
		{
			// Inactive objects are never shown.
			if (!go.activeInHierarchy)
				return false;
			Transform canvas = go.transform;
			// Finds the nearest Canvas on the object or its parents.
			while (canvas != null && canvas.GetComponent<Canvas>() == null)
				canvas = canvas.parent;
			// Objects outside any canvas count as visible once active.
			if (canvas == null)
				return true;
			for (Transform t = go.transform; t != canvas; t = t.parent)
			{
				// A zero x or y scale anywhere between the object and the canvas hides it.
				if (t.localScale.x == 0 || t.localScale.y == 0)
					return false;
				Vector3 p = t.position - canvas.position;
				// Each transform must lie within half the canvas size plus one unit of the canvas
				// centre; for the width of 1080, that is |x| at most 541.
				if (Math.Abs(p.x) > Wiring.CanvasWidth / 2 + 1 || Math.Abs(p.y) > Wiring.CanvasHeight / 2 + 1)
					return false;
			}
			return true;
		}

		static string ColorName(Color c)
		{
			if (c.Equals(Color.red))
				return "red";
			if (c.Equals(Color.yellow))
				return "yellow";
			// Compared after converting the Color32 to a Color.
			if (c.Equals((Color)new Color32(173, 255, 47, 255)))
				return "green-yellow";
			return "rgb " + Format(c.r) + " " + Format(c.g) + " " + Format(c.b);
		}

		static string Format(float value)
		{
			// At most two decimals in invariant culture: 3.14159 gives "3.14", 2.0 gives "2".
			return value.ToString("0.##", CultureInfo.InvariantCulture);
		}
	}
}
