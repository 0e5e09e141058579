/*
 * A defensive wall unit. Start sets its maximum hp: the profile value in the campaign, doubled by
 * the wall upgrade, or 50 otherwise. TakeDamage lowers hp unless super mode is on. SuperModeOn and
 * Renew turn super mode on, and Update counts its timer down and shows the remaining hp as sprite
 * opacity.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class Wall : Unit
{

	public static readonly int HP = 50;

	public tk2dSprite spriteBag;
	public tk2dSprite spriteBagHard;
	public ParticleSystem particleGuard;
	public ParticleSystem particleDefense;

	private Sequence sequence;
	private float superTimer;

	private int hpMax;

	// Use this for initialization
	void Start()
	{
		// In Story / Practice
		if( GameManager.getInstance().getMode() == GameMode.CAMPAIGN )
		{
			this.hpMax = PlayerProfile.getInstance().getWallHP();
			if( GameManager.getInstance().getAbilityUpgrades().Contains( AbilityUpgrade.WALL ) )
			{
				this.hpMax *= 2;
				this.spriteBag.SetSprite( "Bags 2" );
				this.spriteBag.scale = new Vector3( 0.235f, 0.235f, 1.0f );
				this.spriteBag.transform.Translate( new Vector3( 0.0f, -0.03f, 0.0f ) );
			}
		}
		else
		{
			this.hpMax = Wall.HP;
		}

		this.hp = this.hpMax;
		Debug.Log ("Wall: HP=" + this.hp);
	}

	// Update is called once per frame
	void Update()
	{
		if( this.superMode )
		{
			if( this.superTimer > 0.0f )
			{
				this.superTimer -= Time.deltaTime;
			}
			else
			{
				this.superMode = false;
				this.superTimer = 0.0f;
				
				this.spriteBag.gameObject.SetActive( true );
				this.spriteBagHard.gameObject.SetActive( false );
			}
		}
		else
		{
			this.superMode = false;
			this.superTimer = 0.0f;
			
			// Opacity
			if( this.hp <= 0 )
			{
				this.spriteBag.color = new Color( 1.0f, 1.0f, 1.0f, 0.25f );
			}
			else
			{
				// Opacity is the hp share plus 0.25: full hp gives 1.25, half hp gives 0.75, and a
				// destroyed wall keeps 0.25. It is refreshed only outside super mode.
				float percent = (float) this.hp / this.hpMax;
				this.spriteBag.color = new Color( 1.0f, 1.0f, 1.0f, percent + 0.25f );
			}
		}
	}

	public override void TakeDamage( int damage )
	{
		SoundManager.getInstance().PlayBlock();
		if( UnityEngine.Random.Range( 0, 3 ) == 0 )
		{
			SoundManager.getInstance().PlayVoiceTakeCover();
		}
		// Each hit moves the particle by up to 0.1 on x and never moves it back, so the offsets
		// add up.
		particleGuard.transform.Translate( new Vector3( UnityEngine.Random.Range( -0.1f, 0.1f ), 0.0f, 0.0f ) );
		particleGuard.Play();

		if( this.superMode )
		{
			return;
		}

		if( this.hp > 0 )
		{
			this.hp -= damage;

			if( this.hp < 0 )
			{
				this.hp = 0;
			}
		}
	}

	public void SuperModeOn( float time )
	{
		this.particleDefense.Play();

		if( this.IsKilled() )
		{
			this.hp = 1;
		}

		this.superMode = true;
		// The time is added, so repeated calls stack. A killed wall is first brought back to 1 hp.
		this.superTimer += time;

		this.spriteBag.gameObject.SetActive( false );
		this.spriteBagHard.gameObject.SetActive( true );
	}

	public void Renew()
	{
		SoundManager.getInstance().PlayBoostDefense();
		// Renew gives at least three seconds of super mode on the timer that Update counts down.
		this.superMode = true;
		this.particleDefense.Play();
		this.hp = this.hpMax;
		// Unlike SuperModeOn, Renew leaves the sprites as they are.
		this.superTimer = Mathf.Max( this.superTimer, 3.0f );
		Debug.Log ("Wall Renew: HP=" + this.hp);
	}

	public override void Fire( Unit target )
	{
		// Nothing to do
	}
}
