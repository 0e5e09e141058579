/*
 * A defending soldier. Start builds a reusable hit-flash sequence and Init sets HP, damage and
 * face sprite from the game mode and upgrades. TakeDamage lowers hp and plays either the hurt
 * flash or the death effects. Fire sets recovering, turns to face the target, then FireBullet
 * spawns a bullet whose completion applies damage and schedules Recover after the recovery delay.
 * Renew refills hp to the recorded maximum and starts a three-second super mode that TakeDamage
 * respects.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SoldierHome : Unit
{
	public static readonly float WIDTH  = 0.185f;
	public static readonly float HEIGHT = 0.185f;

	public static readonly int   HP 	= 25;
	public static readonly int   DAMAGE = 5;
	public static readonly float RANGE 	= 0.25f;

	private static readonly float ANIMATION_TIME_FADE 	= 0.5f;
	private static readonly float ANIMATION_TIME_TURN 	= 1.5f;

	public tk2dSprite spriteFace;
	public tk2dSpriteAnimator animator;
	public ParticleSystem deathEffect;
	public ParticleSystem healEffect;
	public ParticleSystem bloodEffect;
	public Bullet bulletPrefab;
	public SoldierDialog dialog;
	public GameObject tip;

	/// <summary>
	/// Built once with auto-kill off, so TakeDamage can restart it on every hit.
	/// </summary>
	private Sequence sequenceHit;

	private Unit  target;
	private int   hpMax;
	/// <summary>
	/// Lines SpeakRandom chooses from; Start fills them.
	/// </summary>
	private List<string> messages = new List<string>();

	private void Start()
	{
		messages.Add ("so chill");
		messages.Add ("nothing\n here");
		messages.Add ("too easy");
		messages.Add ("how's\n your day?");
		messages.Add ("hmm...");
		messages.Add ("anything?");
		messages.Add ("roger!");
		messages.Add ("good day");
		messages.Add ("so relaxed");
		messages.Add ("safe");

		// The face alpha dips to 0.5 over 0.5 s and returns to 1 over the next 0.5 s. Chained
		// SetEase calls set the sequence's own ease, and Pause keeps it from playing until a hit.
		this.sequenceHit = DOTween.Sequence()
			.SetAutoKill (false)
			.Insert(0, 
				DOTween.ToAlpha(() => this.spriteFace.color, x => this.spriteFace.color = x, 0.5f, ANIMATION_TIME_FADE)
			).SetEase(Ease.Linear)
			.Insert(ANIMATION_TIME_FADE, 
				DOTween.ToAlpha(() => this.spriteFace.color, x => this.spriteFace.color = x, 1.0f, ANIMATION_TIME_FADE)
			).SetEase(Ease.Linear)
			.Pause ();
		
		this.Init ();
	}

	private void Init()
	{
		this.spriteFace.SetSprite ( "home 1" );
		// In campaign mode, a profile HP of 30 with only the HP upgrade becomes 60 with the "home
		// 2" face. Other modes use the fixed 25 HP and 5 damage with the "home 1" face.
		if (GameManager.getInstance ().getMode () == GameMode.CAMPAIGN) 
		{
			this.hp = PlayerProfile.getInstance ().getSoldierHP ();
			this.damage = PlayerProfile.getInstance ().getSoldierDamage ();

			// Both upgrades are checked first; the single-upgrade branches would otherwise match
			// and double only one stat.
			if (GameManager.getInstance ().getAbilityUpgrades ().Contains (AbilityUpgrade.HP) && 
				GameManager.getInstance ().getAbilityUpgrades ().Contains (AbilityUpgrade.DAMAGE)
			) {
				this.hp *= 2;
				this.damage *= 2;
				this.spriteFace.SetSprite ( "home 4" );
			}
			else if (GameManager.getInstance ().getAbilityUpgrades ().Contains (AbilityUpgrade.HP))
			{
				this.hp *= 2;
				this.spriteFace.SetSprite ( "home 2" );
			} 
			else if (GameManager.getInstance ().getAbilityUpgrades ().Contains (AbilityUpgrade.DAMAGE))
			{
				this.damage *= 2;
				this.spriteFace.SetSprite ( "home 3" );
			} 
		} 
		else 
		{
			this.hp = SoldierHome.HP;
			this.damage = SoldierHome.DAMAGE;
		}
		// hpMax is taken after any doubling, so Renew restores the upgraded value.
		this.hpMax = this.hp;

		this.animator.Stop ();
		Debug.Log ("Home Soldier: HP=" + this.hp + ", Damage=" + this.damage + ", Recovery=" + this.recovery);
	}

	public bool IsDying()
	{
		// True only while the death particles are playing.
		return this.deathEffect.isPlaying;
	}

	override public void TakeDamage( int damage )
	{
		// Hits are ignored during super mode and after hp reaches zero, so death effects play
		// once.
		if (this.superMode || this.hp <= 0) {
			return;
		}

		// For example, hp 25 and damage 5 leave 20 and restart the flash, while hp 3 and damage 5
		// give -2, clamped to 0.
		this.hp -= damage;
		if (this.hp <= 0) {
			this.hp = 0;
			SoundManager.getInstance().PlayDead ();
			// Completing the flash first stops it from overwriting the grey half-transparent death
			// tint set below.
			this.sequenceHit.Complete();
			this.bloodEffect.Play ();
			this.deathEffect.Play ();
			this.spriteFace.color = new Color (0.5f, 0.5f, 0.5f, 0.5f);
		} else {
			// There is a 1 in 5 chance of the taking-fire line instead of the hurt sound.
			if (Random.Range (0, 5) == 0) {
				SoundManager.getInstance().PlayVoiceTakingFire ();
			} else {
				SoundManager.getInstance().PlayVoiceHurt ();
			}
			// Replays the flash from the start even if it is mid-flash.
			sequenceHit.Restart (true);
		}
	}

	public void Pause( bool pause )
	{
		if (pause) {
			// Only the sprite animator is paused; running tweens are not.
			this.animator.Pause ();
		} else {
			this.animator.Resume ();
		}
	}

	public void Renew()
	{
		// Cancels every pending Invoke on this component, including a scheduled Recover or
		// DisableSuperMode. Recovering is cleared below so the soldier can fire again at once.
		CancelInvoke ();

		SoundManager.getInstance().PlayRecovery ();
		this.superMode = true;
		this.recovering = false;
		this.healEffect.Play ();
		this.hp = this.hpMax;
		this.spriteFace.color = Color.white;
		// DisableSuperMode is invoked by name three seconds later.
		Invoke ("DisableSuperMode", 3);

		Debug.Log ("Soldier Renew: HP=" + this.hp);
	}

	public override void Fire( Unit target )
	{
		// The soldier fires once per cooldown. Recovering stays set until something clears it, for
		// example Renew.
		if (this.recovering)
		{
			return;
		}

		this.recovering = true;
		this.target = target;

		Vector3 diff = target.transform.position - this.transform.position;
		// Atan2 measures from +x, and subtracting 90° points the sprite's up axis at the target. A
		// target straight above gives 90 − 90 = 0°, and one to the right gives −90°.
		float angle = Mathf.Atan2 ( diff.y, diff.x ) * Mathf.Rad2Deg - 90f;

		// The bullet is fired only after the 1.5 s turn completes.
		transform.DORotate (new Vector3 (0, 0, angle), ANIMATION_TIME_TURN).SetEase(Ease.Linear).OnComplete(this.FireBullet);

	}

	public void TurnToPosition()
	{
		// Returns to zero rotation over the same 1.5 s.
		transform.DORotate (Vector3.zero, ANIMATION_TIME_TURN).SetEase(Ease.Linear);
	}

	private void FireBullet()
	{
		// The target is checked at the end of the turn and again when the bullet lands, because it
		// may be killed in between.
		if (!this.target.IsKilled ()) 
		{
			Bullet bullet = Instantiate (this.bulletPrefab, tip.transform.position, Quaternion.identity);
			bullet.Animate (target.transform.position, this.transform.rotation);

			// this.target and this.damage are read when the bullet lands, not when it is fired.
			bullet.OnAnimationComplete += () => {
				if (!this.target.IsKilled ()) {
					this.target.TakeDamage (this.damage);
				}
			};
		}
		// Scheduled whether or not a bullet was fired, so a killed target still ends the cooldown.
		Invoke ("Recover", this.recovery);
	}

	public void SpeakRandom()
	{
		// The int Range excludes Count, so the index always falls within the list.
		this.dialog.Show (messages [Random.Range (0, messages.Count)]);
	}
}
