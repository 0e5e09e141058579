using UnityEngine;
using DG.Tweening;

/// <summary>
/// The base's cannon: turns toward an enemy and fires a cannonball at it once per recovery cycle.
/// The battle is lost when it is destroyed.
/// </summary>
public class Cannon : Unit
{
	public static readonly int   HP    = 100;
	/// <summary>
	/// Shots per base recovery time before upgrades; the profile raises it with the cannon level.
	/// </summary>
	public static readonly float SPEED = 1.0f;

	private static readonly float ANIMATION_TIME_TURN = 0.5f;

	public CannonBall cannonBallPrefab;

	private Unit target;
	private bool pause;

	private void Start()
	{
		this.hp = PlayerProfile.getInstance ().getCannonHP ();
		// A faster cannon recovers sooner, e.g. speed 1.25 turns 2 s into 1.6 s.
		this.recovery = this.recovery / PlayerProfile.getInstance ().getCannonSpeed ();
		Debug.Log ("Cannon: HP=" + this.hp + ", Recovery=" + this.recovery);
	}

	public override void TakeDamage( int damage )
	{
		if (this.hp <= 0) {
			return;
		}

		this.hp -= damage;
		if (this.hp <= 0) {
			this.hp = 0;
			SoundManager.getInstance().PlayExplodeCannon ();
		}
	}

	public override void Fire( Unit target )
	{
		// One shot per cycle, and none while paused or destroyed.
		if (this.recovering || this.pause || this.hp <= 0)
		{
			return;
		}

		this.recovering = true;
		this.target = target;

		// The sprite faces up at zero rotation, as the home soldiers' do.
		Vector3 diff = target.transform.position - this.transform.position;
		float angle = Mathf.Atan2 ( diff.y, diff.x ) * Mathf.Rad2Deg - 90f;

		transform.DORotate (new Vector3 (0, 0, angle), ANIMATION_TIME_TURN).SetEase(Ease.Linear).OnComplete(this.FireCannonBall);
	}

	private void FireCannonBall()
	{
		if (!this.target.IsKilled ())
		{
			// The lottery's cannon upgrade makes the ball explode over a larger area.
			bool enlarge = GameManager.getInstance ().getAbilityUpgrades ().Contains (AbilityUpgrade.CANNON_AREA);
			CannonBall ball = Instantiate (this.cannonBallPrefab, this.transform.position, Quaternion.identity);
			ball.Animate (this.target.transform.position, enlarge);
		}
		Invoke ("Recover", this.recovery);
	}

	public void Renew()
	{
		// Full hit points bring a destroyed cannon back, ready to fire at once.
		this.hp = PlayerProfile.getInstance ().getCannonHP ();
		this.recovering = false;
		Debug.Log ("Cannon Renew: HP=" + this.hp);
	}

	public void Pause( bool pause )
	{
		this.pause = pause;
	}
}
