/*
 * Dimming overlay that closes whatever window opened it: a Show overload activates it and may
 * remember a menu or in-game window. Clicking deactivates the overlay, hides the remembered
 * windows, forgets them, then raises OnClick, so subscribers run after the windows are already
 * hidden.
 */
using UnityEngine;

public class ImageGrey : MonoBehaviour
{
	public delegate void OnClickEvent();

	public event OnClickEvent OnClick;

	private MenuWindow currentWindow = null;
	private GameMenuWindow currentGameWindow = null;

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Show(MenuWindow menuWindow)
	{
		currentWindow = menuWindow;
		gameObject.SetActive(true);
	}

	public void Show(GameMenuWindow gameMenuWindow)
	{
		currentGameWindow = gameMenuWindow;
		gameObject.SetActive(true);
	}

	public void Clicked()
	{
		gameObject.SetActive(false);

		if (currentWindow != null)
			currentWindow.Hide();

		if (currentGameWindow != null)
			currentGameWindow.Hide();

		// Clearing the references means a later plain Show followed by a click won't hide the same
		// window again.
		currentWindow = null;
		currentGameWindow = null;

		if (OnClick != null)
			OnClick();
	}
}
