/*
 * Drives a jeep upward while it wobbles sideways, then destroys it. The vertical and horizontal
 * tweens share one sequence, and it completes when the longer of them does. It also lets the jeep
 * hit battling enemies.
 */
using UnityEngine;
using DG.Tweening;

public class Jeep : SpecialEffect
{
	private static readonly float ANIMATION_TIME_MOVE_X 	= 0.5f;
	private static readonly float ANIMATION_TIME_MOVE_Y		= 1.5f;

	private static readonly float ANIMATION_DISTANCE_MOVE_X 	= 0.05f;
	private static readonly float ANIMATION_DISTANCE_MOVE_Y 	= 2.2f;

	private void Start()
	{
		this.ignoreBattling = false;

		// The sideways offset is a random 0.05 to 0.1 local units.
		float distX = Random.Range( ANIMATION_DISTANCE_MOVE_X, ANIMATION_DISTANCE_MOVE_X * 2 );
		Sequence sequence = DOTween.Sequence().OnComplete(this.Destroy);

		// localPosition.x is read once here. With x = 1 and distX = 0.05, the targets are 0.95,
		// 1.05 and back to 1, taking 0.5 + 1.0 + 0.5 = 2 s in total. Append returns the Sequence,
		// so each chained SetEase sets the sequence's ease.
		sequence.Append(
			transform.DOLocalMoveX( transform.localPosition.x - distX, ANIMATION_TIME_MOVE_X )
		).SetEase(Ease.Linear).Append(
			transform.DOLocalMoveX( transform.localPosition.x + distX, ANIMATION_TIME_MOVE_X * 2 )
		).SetEase(Ease.Linear).Append(
			transform.DOLocalMoveX( transform.localPosition.x, ANIMATION_TIME_MOVE_X )
		).SetEase(Ease.Linear);

		// Inserting at 0 runs the 2.2 unit climb alongside the wobble, over a random 1.5 to 2.25
		// s.
		sequence.Insert(0,
			transform.DOLocalMoveY( transform.localPosition.y + ANIMATION_DISTANCE_MOVE_Y, Random.Range(ANIMATION_TIME_MOVE_Y, ANIMATION_TIME_MOVE_Y * 1.5f) )
		).SetEase(Ease.Linear);
	}
}
