/*
 * Abstract base for combat units. It holds hit points, damage, and the super-mode and recovery
 * flags. Subclasses supply TakeDamage and Fire, and a unit counts as killed once hp is zero or
 * below.
 */
using UnityEngine;

public abstract class Unit : MonoBehaviour
{

	private static readonly float TIME_RECOVERY = 2.0f;
	
	protected int hp;
	protected int damage;
	protected bool superMode;

	protected float recovery = Unit.TIME_RECOVERY;
	protected bool recovering;

	public abstract void TakeDamage( int damage );
	public abstract void Fire( Unit target );

	protected void DisableSuperMode()
	{
		this.superMode = false;
	}

	public int getDamage()
	{
		return this.damage;
	}

	public bool IsKilled()
	{
		return this.hp <= 0;
	}

	protected void Recover()
	{
		this.recovering = false;
	}

	public bool IsRecovering()
	{
		return this.recovering;
	}

	public int getHP()
	{
		return this.hp;
	}

}
