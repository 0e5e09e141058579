/*
 * Pause panel. In challenge mode, returning slides the panel away and opens a quit confirmation;
 * in any other mode it goes straight to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PauseWindow : GameMenuWindow 
{
	public Button buttonPlay;
	public QuitWindow quitWindow;

	public void ClickedReturn()
	{
		SoundManager.getInstance().PlayPop();

		if (GameManager.getInstance().getMode() == GameMode.CHALLENGE)
		{
			transform.DOLocalMoveY(ANIMATION_DISTANCE, ANIMATION_TIME_HIDE)
				.SetEase(Ease.OutExpo)
				.OnComplete(() => ShowQuitWindow());
		}
		else
		{
			GameManager.getInstance().ReturnToMainMenu();
		}
	}

	private void ShowQuitWindow()
	{
		// The handler removes itself when it fires, so repeated visits don't stack handlers. It
		// then brings the pause panel back.
		QuitWindow.OnDismissEvent onDismiss = null;
		onDismiss = delegate() { 
			quitWindow.OnDismiss -= onDismiss;
			Show();
		};
		quitWindow.OnDismiss += onDismiss;
		quitWindow.Show();
	}
}
