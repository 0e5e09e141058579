/*
 * Plays the scope sound and aim particles, disables the collider after 0.2 s, and destroys the
 * object once the particles have finished.
 */
using UnityEngine;

public class SniperScope : SpecialEffect
{
	public ParticleSystem particleAim;

	private void Start () {
		SoundManager.getInstance ().PlaySniperScope ();
		this.particleAim.Play ();
		Invoke ("DisableCollider", 0.2f );
	}

	private void Update() 
	{
		if( !this.particleAim.IsAlive () )
		{
			this.Destroy ();
		}
	}
}
