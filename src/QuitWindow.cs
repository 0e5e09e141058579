/*
 * Quit confirmation panel. Yes returns to the level list; No plays sounds and calls Hide, which
 * raises OnDismiss once the panel is gone.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class QuitWindow : GameMenuWindow {

	public Button buttonYes;
	public Button buttonNo;
	
	public void ClickedYes()
	{
		SoundManager.getInstance().PlayPop();
		GameManager.getInstance().ReturnToLevels();
	}
	
	public void ClickedNo()
	{
		SoundManager.getInstance().PlayPop();
		SoundManager.getInstance().PlayWoosh();
		Hide();
	}
}
