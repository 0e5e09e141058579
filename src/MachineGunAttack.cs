/*
 * Sends the shot to a destination with a missile sound. On arrival it hides the sprite and plays
 * the hit particles, and Update destroys the object once those particles have finished.
 */
using UnityEngine;
using DG.Tweening;

public class MachineGunAttack : SpecialEffect
{
	private static readonly float ANIMATION_TIME 	= 0.5f;
	public ParticleSystem particleAim;

	private bool particlePlayed;

	private void Update()
	{
		// The flag stops the check from firing before PlayHit starts the particles, which are not
		// alive yet.
		if( this.particlePlayed && !this.particleAim.IsAlive() )
		{
			this.Destroy ();
		}
	}

	public void Animate( Vector3 destination )
	{
		SoundManager.getInstance ().PlayMissile ();
		transform.DOMove (destination, ANIMATION_TIME ).OnComplete (this.PlayHit);
	}

	private void PlayHit()
	{
		this.sprite.gameObject.SetActive ( false );
		this.particleAim.Play ();
		this.particlePlayed = true;
	}
}
