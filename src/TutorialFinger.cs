/*
 * Points at soldiers during the tutorial. Show places the finger just in front of the first
 * soldier and loops a path through the rest. Dismiss stops the loop, hides the finger and raises
 * OnAnimationComplete 2 s later.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class TutorialFinger : MonoBehaviour {

	public SpriteRenderer sprite;

	public delegate void OnAnimationCompleteEvent();
	public event OnAnimationCompleteEvent OnAnimationComplete;

	private bool visible;
	private Sequence sequence;

	public void Show( List<SoldierEnemy> soldiers )
	{
		this.visible = true;
		this.sprite.gameObject.SetActive( true );
		// Needs at least one soldier; with only one, the loop just holds the finger in place.
		this.transform.position = new Vector3( soldiers[ 0 ].transform.position.x, soldiers[ 0 ].transform.position.y, soldiers[ 0 ].transform.position.z - 0.1f );

		sequence = DOTween.Sequence().SetLoops( -1 );
		sequence.AppendInterval( 0.5f );
		for( int i = 1; i < soldiers.Count; i ++ )
		{
			SoldierEnemy soldier = soldiers[ i ];
			sequence.Append( this.transform.DOMove( new Vector3( soldier.transform.position.x, soldier.transform.position.y, soldier.transform.position.z - 0.1f ), 0.5f ).SetEase( Ease.Linear ) );
			sequence.AppendInterval( 0.4f );
		}
	}

	public void Dismiss()
	{
		// sequence is created only in Show, so Show must run before Dismiss.
		this.sequence.Kill();
		this.sprite.gameObject.SetActive( false );
		this.visible = false;
		this.Invoke( "AnimationCompleted", 2.0f );
	}

	public void AnimationCompleted()
	{
		if( OnAnimationComplete != null )
		{
			OnAnimationComplete();
		}
	}

	public bool IsVisible()
	{
		return this.visible;
	}
}
