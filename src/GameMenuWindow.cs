/*
 * Base class for menu panels that slide vertically. Show eases the panel to posY, and Hide plays a
 * woosh and slides it up to 1200. OnDismiss fires only after the hide slide has finished.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class GameMenuWindow : MonoBehaviour
{
	protected static readonly int ANIMATION_DISTANCE = 1200;
	protected static readonly float ANIMATION_TIME_SHOW = 0.5f;
	protected static readonly float ANIMATION_TIME_HIDE = 0.3f;

	public delegate void OnDismissEvent();
	public event OnDismissEvent OnDismiss;

	/// <summary>
	/// The target Y for Show is 50 unless a subclass changes it before showing; InfoWindow sets it
	/// to -40 in Awake.
	/// </summary>
	protected int posY = 50;

	public void Show()
	{
		transform.DOLocalMoveY(posY, ANIMATION_TIME_SHOW)
			.SetEase(Ease.OutExpo);
	}

	public void Hide()
	{
		SoundManager.getInstance().PlayWoosh();
		transform.DOLocalMoveY(ANIMATION_DISTANCE, ANIMATION_TIME_HIDE)
			.SetEase(Ease.OutExpo)
			.OnComplete(() => OnHidden());
	}

	private void OnHidden()
	{
		if (OnDismiss != null)
		{
			OnDismiss();
		}
	}
}
