/*
 * Drives one ability slot button. Start builds two paused, reusable DOTween sequences: an endless
 * scale pulse that plays while the ability is active, and a wobble that draws attention.
 * SetAbility shows the matching icon and enables the button. Activate disables the button and
 * pulses it for the given time, after which Stop hides the icon and marks the slot empty. The
 * filled flag is set only through setFilled and cleared only by Stop, and Shake reads it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ButtonAbility : MonoBehaviour {

	private static readonly float ANIMATION_TIME_SCALE = 0.3f;
	private static readonly float ANIMATION_TIME_ROTATE = 0.3f;
	private static readonly float ANIMATION_DISTANCE_ROTATE = 20.0f;

	public Button button;
	public Image imageFire;
	public Image imageHeal;
	public Image imageMinusOne;
	public Image imageShuffle;
	public Image imageWall;
	public Image imageElectricity;
	public Image imageWallHeal;

	private Image imageAbility;
	private Ability ability;
	private Sequence sequenceActive;
	private Sequence sequenceRotate;
	private bool filled;
	
	// Use this for initialization
	void Start ()
	{
		// SetAutoKill(false) keeps both sequences alive after they finish so that Restart can
		// replay them. Activate and Shake depend on Start having created them. One pulse loop
		// lasts 0.3 + 0.3 = 0.6 s.
		this.sequenceActive = DOTween.Sequence().SetAutoKill( false ).SetLoops( -1 );
		this.sequenceActive.Append( this.gameObject.transform.DOScale( new Vector3( 1.1f, 1.1f, 1.0f ), ANIMATION_TIME_SCALE ).SetEase( Ease.Linear ) );
		this.sequenceActive.Append( this.gameObject.transform.DOScale( Vector3.one, ANIMATION_TIME_SCALE ).SetEase( Ease.Linear ) );
		this.sequenceActive.Pause();

		// Six swings between +20 and -20 degrees on z, then a return to zero, take 7 × 0.3 = 2.1
		// s.
		this.sequenceRotate = DOTween.Sequence().SetAutoKill( false );
		this.sequenceRotate.Append( this.gameObject.transform.DORotate( new Vector3( 0.0f, 0.0f, ANIMATION_DISTANCE_ROTATE ), ANIMATION_TIME_ROTATE ).SetEase( Ease.Linear ) );
		this.sequenceRotate.Append( this.gameObject.transform.DORotate( new Vector3( 0.0f, 0.0f, -ANIMATION_DISTANCE_ROTATE ), ANIMATION_TIME_ROTATE ).SetEase( Ease.Linear ) );
		this.sequenceRotate.Append( this.gameObject.transform.DORotate( new Vector3( 0.0f, 0.0f, ANIMATION_DISTANCE_ROTATE ), ANIMATION_TIME_ROTATE ).SetEase( Ease.Linear ) );
		this.sequenceRotate.Append( this.gameObject.transform.DORotate( new Vector3( 0.0f, 0.0f, -ANIMATION_DISTANCE_ROTATE ), ANIMATION_TIME_ROTATE ).SetEase( Ease.Linear ) );
		this.sequenceRotate.Append( this.gameObject.transform.DORotate( new Vector3( 0.0f, 0.0f, ANIMATION_DISTANCE_ROTATE ), ANIMATION_TIME_ROTATE ).SetEase( Ease.Linear ) );
		this.sequenceRotate.Append( this.gameObject.transform.DORotate( new Vector3( 0.0f, 0.0f, -ANIMATION_DISTANCE_ROTATE ), ANIMATION_TIME_ROTATE ).SetEase( Ease.Linear ) );
		this.sequenceRotate.Append( this.gameObject.transform.DORotate( Vector3.zero, ANIMATION_TIME_ROTATE ).SetEase( Ease.Linear ) );
		this.sequenceRotate.Pause();
	}

	public void Activate( float time )
	{
		this.button.interactable = false;
		// Completing the wobble jumps it to its final step, which leaves the button upright before
		// the pulse starts.
		this.sequenceRotate.Complete();
		this.sequenceActive.Restart( true );
		// Invoke finds Stop by its name, so renaming that method would leave the slot filled
		// forever.
		this.Invoke( "Stop", time );
	}

	public void Shake()
	{
		// Only a filled, idle slot wobbles, so repeated calls never restart an animation that is
		// already playing.
		if( filled  &&  ! this.sequenceRotate.IsPlaying()  &&  ! this.sequenceActive.IsPlaying() )
		{
			this.sequenceRotate.Restart( true );
		}
	}

	public void setFilled()
	{
		this.filled = true;
	}
	
	public bool isFilled ()
	{
		return this.filled;
	}

	private void Stop()
	{
		this.sequenceActive.Pause();
		this.imageAbility.gameObject.SetActive( false );
		this.filled = false;
	}
	
	public Ability getAbility()
	{
		return this.ability;
	}

	public void SetAbility( Ability ability )
	{
		this.ability = ability;

		switch( this.ability )
		{
		case Ability.FIRE:
			this.imageAbility = this.imageFire;
			break;
		case Ability.HEAL:
			this.imageAbility = this.imageHeal;
			break;
		case Ability.MINUS_ONE:
			this.imageAbility = this.imageMinusOne;
			break;
		case Ability.SHUFFLE:
			this.imageAbility = this.imageShuffle;
			break;
		case Ability.WALL:
			this.imageAbility = this.imageWall;
			break;
		case Ability.ELECTRIC_FENCE:
			this.imageAbility = this.imageElectricity;
			break;
		case Ability.WALL_HEAL:
			this.imageAbility = this.imageWallHeal;
			break;
		}
		
		this.button.interactable = true;
		this.imageAbility.gameObject.SetActive(true);
	}

}
