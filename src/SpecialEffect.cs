/*
 * Base for the attack effects. It holds the sprite and kills enemy soldiers entering its trigger.
 * It also offers FadeOut, an overridable Destroy and DisableCollider, which subclasses call
 * directly or by name through Invoke.
 */
using UnityEngine;
using DG.Tweening;

public class SpecialEffect : MonoBehaviour 
{
	#region Unity callbacks
	public tk2dSprite sprite;

	/// <summary>
	/// True by default; subclasses that clear it in Start hit enemies regardless of state.
	/// </summary>
	protected bool ignoreBattling = true;

	private void OnTriggerEnter( Collider col )
	{
		SoldierEnemy soldier = col.gameObject.GetComponent<SoldierEnemy>();
		if (soldier != null) {
			// && binds tighter than ||, so this reads (not killed and not battling) or not
			// ignoreBattling.
			if (!soldier.IsKilled () && !soldier.IsBattling () || !this.ignoreBattling) {
				soldier.TakeDamage (int.MaxValue);
			}
		}
	}
	#endregion

	protected void FadeOut()
	{
		// Fades the sprite out over 0.5 s, then destroys the object.
		DOTween.ToAlpha(() => sprite.color, x => sprite.color = x, 0, 0.5f).OnComplete(this.Destroy);
	}

	virtual protected void Destroy()
	{
		if( this.gameObject != null )
		{
			GameObject.Destroy ( this.gameObject );
		}
	}

	protected void DisableCollider()
	{
		GetComponent<Collider> ().enabled = false;
	}
}
