/*
 * Moves the bomb to (x, y) with its z unchanged and explodes it there. The collider, off since
 * Start, is active for 0.2 s of the blast. Update destroys the object when the explosion particles
 * finish.
 */
using UnityEngine;
using DG.Tweening;

public class NuclearBomb : SpecialEffect
{
	private static readonly float ANIMATION_TIME_MOVE 	= 0.5f;
	public ParticleSystem particleExplode;

	private bool particlePlayed;

	private void Start()
	{
		this.GetComponent<Collider> ().enabled = false;
	}

	private void Update()
	{
		// particlePlayed keeps the unplayed, not-yet-alive particles from destroying the bomb in
		// flight.
		if (this.particlePlayed && !this.particleExplode.IsAlive ()) 
		{
			this.Destroy ();
		}
	}

	public void Animate( float x, float y )
	{
		transform.DOMove (new Vector3 (x, y, this.transform.position.z), ANIMATION_TIME_MOVE).OnComplete (this.Explode);
	}

	private void Explode()
	{
		sprite.GetComponent<Renderer>().enabled = false;
		this.GetComponent<Collider> ().enabled = true;
		// Scaling the transform to 1.5 on x and y also enlarges the collider just enabled.
		transform.localScale = new Vector3 (1.5f, 1.5f, 1.0f);

		particleExplode.Play ();
		particlePlayed = true;
		Invoke ("DisableCollider", 0.2f);
	}
}
