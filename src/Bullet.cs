/*
 * Moves a bullet sprite in a straight line to a target position with DOTween while growing it from
 * zero scale. When the move ends, it raises OnAnimationComplete and then destroys its own
 * GameObject.
 */
using UnityEngine;
using DG.Tweening;

public class Bullet : MonoBehaviour 
{
	public delegate void OnAnimationCompleteEvent();
	public event OnAnimationCompleteEvent OnAnimationComplete;

	public tk2dSprite sprite;

	private static readonly float ANIMATION_TIME_MOVE = 1f;
	private static readonly float ANIMATION_TIME_SCALE = 0.3f;

	public void Animate(Vector3 pos, Quaternion rotation)
	{
		transform.rotation = rotation;

		transform.DOMove(pos, ANIMATION_TIME_MOVE)
			.SetEase(Ease.Linear)
			.OnComplete(() => FadeOut());
		// From() makes the scale run from zero up to the current scale over 0.3 s, while the 1 s
		// linear move is still going.
		transform.DOScale(Vector3.zero, ANIMATION_TIME_SCALE).From();
	}

	private void FadeOut()
	{
		if (OnAnimationComplete != null)
		{
			OnAnimationComplete();
		}

		Destroy();
	}

	public void Destroy()
	{
		if (gameObject != null)
		{
			Destroy(gameObject);
		}
	}
}
