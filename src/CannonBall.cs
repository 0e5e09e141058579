/*
 * Flies a cannon ball to a point, then explodes there. Start keeps the collider off and clears
 * ignoreBattling, so battling enemies are hit too. Animate picks the small or large particle
 * system that Explode later plays, so it must run before the move finishes. Explode enables the
 * collider, hides the sprite and schedules Destroy, which raises OnAnimationComplete before
 * removing the object.
 */
using UnityEngine;
using DG.Tweening;

public class CannonBall : SpecialEffect
{
	private static readonly float ANIMATION_TIME 		= 0.5f;
	private static readonly float ANIMATION_TIME_SCALE 	= 0.3f;

	public ParticleSystem particleExplodeSmall;
	public ParticleSystem particleExplodeLarge;
	private ParticleSystem particleExplode;

	// Event handling
	public delegate void OnAnimationCompleteEvent();
	public event OnAnimationCompleteEvent OnAnimationComplete;

	private void Start()
	{
		this.ignoreBattling = false;
		GetComponent<Collider>().enabled = false;
	}

	public void Animate( Vector3 pos, bool enlarge )
	{
		if (enlarge) {
			// The cast throws if the attached collider is not a BoxCollider.
			BoxCollider box = (BoxCollider)GetComponent<Collider>();

			// Box size is in local space, so scaling both it and the transform by 1.2 grows the
			// world-space box by 1.2 × 1.2 = 1.44.
			box.size *= 1.2f;
			this.transform.localScale *= 1.2f;
			this.particleExplode = this.particleExplodeLarge;
		} else {
			this.particleExplode = this.particleExplodeSmall;
		}

		transform.DOMove (pos, ANIMATION_TIME).SetEase(Ease.Linear).OnComplete(this.Explode);
		// From grows the ball from zero to its current, possibly enlarged, scale over 0.3 s while
		// it travels for 0.5 s.
		transform.DOScale (Vector3.zero, CannonBall.ANIMATION_TIME_SCALE).From();
	}

	private void Explode()
	{
		SoundManager.getInstance().PlayExplodeCannonBall ();

		GetComponent<Collider>().enabled = true;
		sprite.gameObject.SetActive (false);
		this.particleExplode.Play ();
		Invoke ("Destroy", this.particleExplode.main.duration);
	}

	override protected void Destroy()
	{
		// Subscribers run while the GameObject still exists.
		if( OnAnimationComplete != null )
		{
			OnAnimationComplete ();
		}

		if( this.gameObject != null )
		{
			GameObject.Destroy ( this.gameObject );
		}
	}
}
