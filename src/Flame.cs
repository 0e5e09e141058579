/*
 * Plays a flame sound and particles, leaves the collider active for 0.4 s, and destroys the object
 * in the first Update after the particles stop being alive.
 */
using UnityEngine;

public class Flame : SpecialEffect
{
	public ParticleSystem flameEffect;

	private void Start()
	{
		SoundManager.getInstance ().PlayFlame ();
		flameEffect.Play ();
		Invoke ("DisableCollider", 0.4f );
	}


	private void Update()
	{
		if (!flameEffect.IsAlive ()) 
		{
			this.Destroy ();
		}
	}
}
