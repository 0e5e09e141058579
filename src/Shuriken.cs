/*
 * Throws a shuriken one enemy-sized diagonal step in the given direction while it spins, then
 * fades it out and destroys it.
 */
using UnityEngine;
using DG.Tweening;

public class Shuriken : SpecialEffect
{
	private static readonly float ANIMATION_TIME_MOVE 	= 0.75f;
	private static readonly float ANIMATION_TIME_ROTATE	= 0.75f;
	private static readonly float ANIMATION_TIME_FADE_OUT	= 0.2f;

	public void Animate( Direction direction )
	{
		// Any other Direction leaves both offsets at zero, so the shuriken spins and fades in
		// place.
		float distX = 0.0f;
		float distY = 0.0f;


		// For example, TOP_LEFT moves by (-SoldierEnemy.WIDTH, +SoldierEnemy.HEIGHT) from the
		// current local position.
		if (direction == Direction.TOP_LEFT) {
			distX = -SoldierEnemy.WIDTH;
			distY = SoldierEnemy.HEIGHT;
		} else if (direction == Direction.TOP_RIGHT) {
			distX = SoldierEnemy.WIDTH;
			distY = SoldierEnemy.HEIGHT;
		} else if (direction == Direction.DOWN_LEFT) {
			distX = -SoldierEnemy.WIDTH;
			distY = -SoldierEnemy.HEIGHT;
		} else if (direction == Direction.DOWN_RIGHT) {
			distX = SoldierEnemy.WIDTH;
			distY = -SoldierEnemy.HEIGHT;
		} 

		Sequence sequence = DOTween.Sequence().OnComplete(this.Destroy);

		// Move and rotation both start at 0 and last 0.75 s each.
		sequence.Insert (0, 
			transform.DOLocalMove( 
				new Vector3 (transform.localPosition.x + distX, transform.localPosition.y + distY, transform.localPosition.z), 
				ANIMATION_TIME_MOVE 
			)
		);

		// A punch rotation of 480° about z, with vibrato 10 and elasticity 1, oscillates and
		// settles back to the starting rotation.
		sequence.Insert (0, 
			transform.DOPunchRotation (new Vector3 (0, 0, 480), ANIMATION_TIME_ROTATE, 10, 1)
		);

		// Append starts the 0.2 s fade after the 0.75 s spin, so the sequence lasts 0.95 s.
		sequence.Append( 
			DOTween.ToAlpha(() => sprite.color, value => sprite.color = value, 0.0f, ANIMATION_TIME_FADE_OUT).SetEase(Ease.Linear)
		);
	}
}
