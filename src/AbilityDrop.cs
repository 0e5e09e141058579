/*
 * Plays a one-shot pickup effect for an ability. Animate picks the sprite, and a non-uniform scale
 * for the two wall abilities, then builds a DOTween sequence that grows the object from zero while
 * it hops twice and rests. When the sequence ends, ReturnToPosition slides the object to the
 * position given to Animate. When that move ends, Disable raises OnAnimationComplete and destroys
 * the object, so each instance runs only once.
 */
using UnityEngine;
using DG.Tweening;

public class AbilityDrop : MonoBehaviour {

	public delegate void OnAnimationCompleteEvent();
	public event OnAnimationCompleteEvent OnAnimationComplete;


	public tk2dSprite sprite;

	private static float ANIMATION_TIME = 0.3f;

	private Vector3 pos;

	public void Animate( Ability ability, Vector3 pos )
	{
		this.pos = pos;
		
		switch( ability )
		{
		case Ability.FIRE:
			this.sprite.SetSprite("Fire");
			break;
		case Ability.HEAL:
			this.sprite.SetSprite("Bandage");
			break;
		case Ability.MINUS_ONE:
			this.sprite.SetSprite("MinusOne");
			break;
		case Ability.SHUFFLE:
			this.sprite.SetSprite("Shuffle");
			break;
		case Ability.WALL:
			this.sprite.SetSprite("Bags Hard");
			this.transform.localScale = new Vector3( 0.3f, 0.5f, 1.0f );
			break;
		case Ability.ELECTRIC_FENCE:
			this.sprite.SetSprite("Electricity");
			break;
		case Ability.WALL_HEAL:
			this.sprite.SetSprite("Wall");
			this.transform.localScale = new Vector3( 0.75f, 1.0f, 1.0f );
			break;
		}

		// The switch must run before this line because From() makes the scale set there the end
		// value of the grow tween. The hops take 0.1 + 0.05 + 0.1 + 0.05 = 0.3 s, the same length
		// as the grow, and 0.3 s of rest follows, so the sequence finishes 0.6 s in.
		Sequence s = DOTween.Sequence().OnComplete( this.ReturnToPosition );
		s.Append( this.transform.DOMoveY( this.transform.position.y + 0.1f, 0.1f ).SetEase( Ease.Linear ) );
		// Each target y is read when the sequence is built, so each "down" step lands back on the
		// starting height.
		s.Append( this.transform.DOMoveY( this.transform.position.y, 0.05f ).SetEase( Ease.Linear ) );
		s.Append( this.transform.DOMoveY( this.transform.position.y + 0.1f, 0.1f ).SetEase( Ease.Linear ) );
		s.Append( this.transform.DOMoveY( this.transform.position.y, 0.05f ).SetEase( Ease.Linear ) );
		s.Insert( 0.0f, this.transform.DOScale( Vector3.zero, 0.3f ).From().SetEase( Ease.Linear ) );
		s.AppendInterval( 0.3f );
	}

	private void ReturnToPosition()
	{
		transform.DOMove( pos, AbilityDrop.ANIMATION_TIME ).SetEase( Ease.Linear ).OnComplete( Disable );
	}

	private void Disable()
	{
		if( this.OnAnimationComplete != null )
		{
			this.OnAnimationComplete();
		}

		if( this.gameObject != null )
		{
			GameObject.Destroy( this.gameObject );
		}
	}
}
