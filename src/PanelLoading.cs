/*
 * Curtain-style loading panel whose two images slide in from the sides and back out. Show sets
 * AppManager's loading flag, tweens both images in over 0.5 seconds and raises OnShowComplete when
 * done. Dismiss clears the flag, tweens them out over 0.4 seconds, then deactivates the panel and
 * recenters the images. FadeIn separately fades both images up from transparent.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PanelLoading : MonoBehaviour
{
	private static readonly float ANIMATION_TIME_SHOW = 0.5f;
	private static readonly float ANIMATION_TIME_DISMISS = 0.4f;

	public delegate void OnShowCompleteEvent();

	public event OnShowCompleteEvent OnShowComplete;

	public Image imageLeft;
	public Image imageRight;

	public void Show()
	{
		AppManager.getInstance().setLoading(true);

		gameObject.SetActive(true);

		Sequence sequence = DOTween.Sequence().OnComplete(ShowCompleted);
		// From() animates from -1000 back to the current position, so the images end where they
		// sit, which DismissCompleted resets to the center.
		sequence.Insert(0.0f, imageLeft.transform.DOLocalMoveX(-1000.0f, ANIMATION_TIME_SHOW).From());
		sequence.Insert(0.0f, imageRight.transform.DOLocalMoveX(1000.0f, ANIMATION_TIME_SHOW).From());
	}

	public void Dismiss()
	{
		AppManager.getInstance().setLoading(false);

		// Activated here too so the slide-out can play even when called on an inactive panel.
		gameObject.SetActive(true);

		Sequence sequence = DOTween.Sequence().OnComplete(DismissCompleted);
		sequence.Insert(0.0f, imageLeft.transform.DOLocalMoveX(-1000.0f, ANIMATION_TIME_DISMISS).SetEase(Ease.InExpo));
		sequence.Insert(0.0f, imageRight.transform.DOLocalMoveX(1000.0f, ANIMATION_TIME_DISMISS).SetEase(Ease.InExpo));
	}

	public void FadeIn()
	{
		DOTween.ToAlpha(() => imageLeft.color, x => imageLeft.color = x, 0, 0.5f).From();
		DOTween.ToAlpha(() => imageRight.color, x => imageRight.color = x, 0, 0.5f).From();
	}

	private void ShowCompleted()
	{
		if (OnShowComplete != null)
			OnShowComplete();
	}

	private void DismissCompleted()
	{
		gameObject.SetActive(false);

		// Without this reset the images would stay at plus or minus 1000, and the next Show's
		// From() tween would end off-screen.
		imageLeft.transform.localPosition = Vector3.zero;
		imageRight.transform.localPosition = Vector3.zero;
	}
}
