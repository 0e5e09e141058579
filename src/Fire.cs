/*
 * Toggleable fire. Play starts the particles and enables the collider, and Stop reverses both.
 * Start leaves the collider off and lets it hit even battling enemies.
 */
using UnityEngine;

public class Fire : SpecialEffect
{
	public ParticleSystem particleFire;

	private void Start()
	{
		this.ignoreBattling = false;
		GetComponent<Collider> ().enabled = false;
	}

	public void Play()
	{
		particleFire.Play ();
		GetComponent<Collider>().enabled = true;
	}

	public void Stop()
	{
		particleFire.Stop ();
		GetComponent<Collider>().enabled = false;
	}
}
