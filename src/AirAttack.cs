/*
 * Fades the strike's sprite in, then after half a second plays the sound, fades the sprite out,
 * enables the collider so the base trigger handler can hit enemies, and plays the explosion
 * particles until the object is destroyed.
 */
using UnityEngine;
using DG.Tweening;

public class AirAttack : SpecialEffect
{
	private static readonly float ANIMATION_TIME_FADE_IN 	= 0.3f;
	private static readonly float ANIMATION_TIME_FADE_OUT 	= 0.3f;

	public ParticleSystem airExplode;

	private void Start () {
		this.Fire ();
	}

	private void Fire()
	{
		// From() animates alpha from 0 up to the sprite's current alpha, as a fade-in.
		DOTween.ToAlpha(() => sprite.color, x => sprite.color = x, 0.0f, AirAttack.ANIMATION_TIME_FADE_IN).SetEase(Ease.Linear).From();
		Invoke ("Explode", 0.5f);
	}

	private void Explode()
	{
		SoundManager.getInstance ().PlayAirAttack ();
		DOTween.ToAlpha(() => sprite.color, x => sprite.color = x, 0, AirAttack.ANIMATION_TIME_FADE_OUT).SetEase(Ease.Linear);
		GetComponent<Collider>().enabled = true;
		airExplode.Play ();
		// Invoking by name reaches the inherited Destroy, so the object is removed once the
		// particle system's main duration has elapsed.
		Invoke ("Destroy", this.airExplode.main.duration);
	}
}
