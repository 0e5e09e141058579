/*
 * Shows one message at a time in a pop-up that scales its text and background in while sliding a
 * portrait image to a fixed x, then reverses that on hide. Awake builds two reusable, paused tween
 * sequences once, and Show and Hide only restart them. Messages that arrive while the box is busy
 * go into a first-in, first-out queue. Hide either swaps in the oldest queued text or plays the
 * hide sequence and raises OnDismiss. When the hide sequence completes, ShowPending reopens the
 * box with the next queued message.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class DialogBox : MonoBehaviour {

	public delegate void OnDismissEvent();

	public ImageGrey imageGrey;
	public Text textMessage;
	public Image imageBackground;
	public Image imageSoldier;

	private static readonly float POSITION_X_SHOW = -160f;
	private static readonly float POSITION_X_HIDE = -620f;
	private static readonly float ANIMATION_TIME_SHOW = 0.4f;
	private static readonly float ANIMATION_TIME_HIDE = 0.2f;

	private Sequence sequenceShow;
	private Sequence sequenceHide;
	private List<string> pendingMessages = new List<string>();

	public event OnDismissEvent OnDismiss;

	/// <summary>
	/// The text and background start at zero scale so the box begins hidden. SetAutoKill(false)
	/// keeps both sequences alive so Restart can replay them, and Pause stops them from playing on
	/// creation.
	/// </summary>
	void Awake() {
		textMessage.transform.localScale = Vector3.zero;
		imageBackground.transform.localScale = Vector3.zero;

		sequenceShow = DOTween.Sequence().SetAutoKill(false);
		sequenceShow.Insert(0f, textMessage.transform.DOScale(Vector3.one, ANIMATION_TIME_SHOW).SetEase(Ease.OutBack));
		sequenceShow.Insert(0f, imageBackground.transform.DOScale(Vector3.one, ANIMATION_TIME_SHOW).SetEase(Ease.OutBack));
		sequenceShow.Insert(0f, imageSoldier.transform.DOLocalMoveX(POSITION_X_SHOW, ANIMATION_TIME_SHOW));
		sequenceShow.Pause();

		// Chaining ShowPending to completion is what lets messages queued during a hide appear
		// once the box is gone.
		sequenceHide = DOTween.Sequence().SetAutoKill(false).OnComplete(ShowPending);
		sequenceHide.Insert(0f, textMessage.transform.DOScale(Vector3.zero, ANIMATION_TIME_HIDE));
		sequenceHide.Insert(0f, imageBackground.transform.DOScale(Vector3.zero, ANIMATION_TIME_HIDE));
		sequenceHide.Insert(0f, imageSoldier.transform.DOLocalMoveX(POSITION_X_HIDE, ANIMATION_TIME_HIDE));
		sequenceHide.Pause();
	}

	public void Show(string msg) {
		// A message that arrives while one is on screen or mid-animation is queued instead of
		// replacing it or restarting a tween that is already running.
		if (! sequenceShow.IsPlaying() && ! sequenceHide.IsPlaying() && ! IsOnScreen()) {
			imageGrey.Show();
			textMessage.text = msg;
			sequenceShow.Restart();
		}
		else {
			pendingMessages.Add(msg);
		}
	}

	/// <summary>
	/// Calls made while either animation runs are ignored. With queued messages the box stays up
	/// and only the text changes, so OnDismiss fires only after the last queued message is
	/// dismissed.
	/// </summary>
	public void Hide() {
		if (sequenceShow.IsPlaying() || sequenceHide.IsPlaying()) {
			return;
		}
		if (pendingMessages.Count == 0) {
			imageGrey.Clicked();
			sequenceHide.Restart();
			if (OnDismiss != null) {
				OnDismiss();
			}
		}
		else {
			textMessage.text = pendingMessages[0];
			pendingMessages.RemoveAt(0);
		}
	}

	private void ShowPending() {
		// A message queued while the box was hiding is shown once it has gone.
		if (pendingMessages.Count > 0) {
			string msg = pendingMessages[0];
			pendingMessages.RemoveAt(0);
			Show(msg);
		}
	}

	/// <summary>
	/// This needs exact equality, which holds once the show tween has finished. During the show
	/// tween it is false, but Show also checks IsPlaying.
	/// </summary>
	public bool IsOnScreen() {
		return imageBackground.transform.localScale == Vector3.one;
	}
}
