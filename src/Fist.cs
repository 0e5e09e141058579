/*
 * Pops a fist in with an elastic 0.5 s scale-up and then fades it out over 0.2 s. The collider and
 * punch sound are timed off the same start, and the object is destroyed when the sequence ends.
 */
using UnityEngine;
using DG.Tweening;

public class Fist : SpecialEffect
{	
	private static readonly float ANIMATION_TIME_SCALE 		= 0.5f;
	private static readonly float ANIMATION_TIME_FADE_OUT 	= 0.2f;

	private void Awake()
	{
		// Zero scale hides the fist until Animate's scale tween grows it to one.
		transform.localScale = Vector3.zero;
	}
		
	public void Animate()
	{
		Sequence sequence = DOTween.Sequence().OnComplete(this.Destroy);

		sequence.Append(
			transform.DOScale (Vector3.one, ANIMATION_TIME_SCALE).SetEase(Ease.OutElastic)
		);

		sequence.Append(
			DOTween.ToAlpha(() => sprite.color, value => sprite.color = value, 0.0f, ANIMATION_TIME_FADE_OUT).SetEase(Ease.Linear)
		);

		// Both fire 0.2 s in, during the scale phase, so the collider can hit only during those
		// first 0.2 s.
		Invoke ("PlaySound", 0.2f);
		Invoke ("DisableCollider", 0.2f);
	}

	private void PlaySound () {
		SoundManager.getInstance ().PlayPunch ();
	}
}
