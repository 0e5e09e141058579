/*
 * After a random delay, turns on one of three child explosion particle objects, picked at random.
 */
using UnityEngine;

public class Explosion : MonoBehaviour 
{
	#region Unity callbacks
	public ParticleSystem explode1;
	public ParticleSystem explode2;
	public ParticleSystem explode3;

	public void Start ()
	{
		// The float overload returns a delay from 0 to 1 s, both ends included.
		Invoke ("Explode", Random.Range (0.0f, 1.0f));
	}
	#endregion

	private void Explode()
	{
		// The int overload excludes its upper bound, so this yields 0, 1 or 2; default takes 2.
		switch (Random.Range (0, 3)) {
		case 0:
			this.explode1.gameObject.SetActive (true);
			break;
		case 1:
			this.explode2.gameObject.SetActive (true);
			break;
		default:
			this.explode3.gameObject.SetActive (true);
			break;
		}
	}
}
