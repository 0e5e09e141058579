/*
 * Shows a speech bubble. Start hides it at zero scale, Show sets the text and pops the bubble up
 * after a random 0–3 s delay, and Hide shrinks it away 3 s later.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class SoldierDialog : MonoBehaviour {

	private static float ANIMATION_TIME_SHOW = 0.5f;
	private static float ANIMATION_TIME_HIDE = 0.3f;

	public tk2dTextMesh textMeshMsg;

	// Use this for initialization
	void Start()
	{
		transform.localScale = Vector3.zero;
	}

	public void Show( String msg )
	{
		textMeshMsg.text = msg;

		// Scale
		transform.DOScale( Vector3.one, SoldierDialog.ANIMATION_TIME_SHOW )
			.SetEase( Ease.OutBack )
				.SetDelay( UnityEngine.Random.Range( 0, 3.0f ) )
				.OnComplete( Hide );
	}

	private void Hide()
	{
		transform.DOScale( Vector3.zero, SoldierDialog.ANIMATION_TIME_HIDE ).SetDelay( 3.0f );
	}

}
