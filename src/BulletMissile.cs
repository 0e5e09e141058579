/*
 * Flies a missile to a target over 1.5 s, growing it in from zero scale on the way. On arrival it
 * hides the sprite, plays an explosion effect and destroys itself after that effect's duration.
 */
using UnityEngine;
using DG.Tweening;

public class BulletMissile : MonoBehaviour 
{
	public delegate void OnAnimationCompleteEvent();
	public event OnAnimationCompleteEvent OnAnimationComplete;

	public tk2dSprite sprite;
	public ParticleSystem particleExplode;

	private static readonly float ANIMATION_TIME = 1.5f;
	private static readonly float ANIMATION_TIME_SCALE = 0.3f;

	public void Animate(Vector3 pos, Quaternion rotation)
	{
		transform.rotation = rotation;

		transform.DOMove(pos, ANIMATION_TIME)
			.SetEase(Ease.Linear)
			.OnComplete(() => Explode());
		transform.DOScale(Vector3.zero, ANIMATION_TIME_SCALE).From();
	}

	private void Explode()
	{
		sprite.gameObject.SetActive(false);
		particleExplode.Play();
		// Destruction waits for the particle system's main duration so the explosion can finish
		// playing. Listeners are still told right away, before that delay ends.
		Invoke("Destroy", particleExplode.main.duration);
		
		if (OnAnimationComplete != null)
		{
			OnAnimationComplete();
		}
	}

	public void Destroy()
	{
		if (gameObject != null)
		{
			Destroy(gameObject);
		}
	}
}
