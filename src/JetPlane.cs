/*
 * Moves the plane horizontally to the given x over 1.2 s at constant speed and destroys it on
 * arrival.
 */
using UnityEngine;
using DG.Tweening;

public class JetPlane : SpecialEffect
{
	private static readonly float ANIMATION_TIME_MOVE 	= 1.2f;

	public void Animate( float x )
	{
		transform.DOMoveX (x, ANIMATION_TIME_MOVE).SetEase(Ease.Linear).OnComplete (this.Destroy);
	}

	private void EnableCollider()
	{
		GetComponent<Collider>().enabled = true;
	}
}
