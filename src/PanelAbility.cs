/*
 * Manages the row of ability slots and two lists: the abilities held and the abilities still free
 * to be handed out. AddAbility moves an ability from the free list to the held list. Pressing a
 * slot triggers the ability's effect on SoldierController or HomeController and animates the
 * button; after the effect's time, a coroutine moves the ability back to the free list.
 * getNextButton and getNextPosition both work from the first slot that is not filled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PanelAbility : MonoBehaviour {
	
	public ButtonAbility buttonAbility1;
	public ButtonAbility buttonAbility2;
	public ButtonAbility buttonAbility3;
	public ButtonAbility buttonAbility4;

	public SoldierController controller;
	public HomeController home;

	private List< ButtonAbility > buttons = new List<ButtonAbility>();
	private List< Ability > abilities = new List<Ability>();
	private List< Ability > abilitiesAvailable;
	private float posY;
	
	// Use this for initialization
	void Start()
	{
		// Buttons keep the order that GetComponentsInChildren returns. That order gives the index
		// ClickedButtonAbility uses and the slot number getNextPosition uses.
		foreach( ButtonAbility button in this.GetComponentsInChildren<ButtonAbility>() )
		{
			this.buttons.Add( button );
		}

		this.abilitiesAvailable = Util.GetEnumsValues<Ability>();
	}

	public ButtonAbility getNextButton()
	{
		foreach( ButtonAbility button in this.buttons )
		{
			if( ! button.isFilled() )
			{
				return button;
			}
		}
		
		return null;
	}

	public Vector3 getNextPosition()
	{
		// Gives the position of the first unfilled slot, spread wider on iPad. For example, with
		// slot 0 filled and slot 1 empty the result is (-0.3, -0.85, -3), or (-0.45, -0.85, -3) on
		// iPad. If every slot is filled, or the first empty one has index 4 or more, the result
		// stays Vector3.zero.
		Vector3 position = Vector3.zero;
		float y = - 0.85f;
		float z = -3.0f;
		for( int i=0; i<this.buttons.Count; i++ )
		{
			ButtonAbility button = this.buttons[i];
			if( ! button.isFilled() )
			{
				switch( i )
				{
				case 0:
					position = new Vector3( -0.44f, y, z );
					if( AppManager.PLATFORM == Platform.IPAD )
					{
						position = new Vector3( -0.6f, y, z );
					}
					break;
				case 1:
					position = new Vector3( -0.3f, y, z );
					if( AppManager.PLATFORM == Platform.IPAD )
					{
						position = new Vector3( -0.45f, y, z );
					}
					break;
				case 2:
					position = new Vector3( 0.3f, y, z );
					if( AppManager.PLATFORM == Platform.IPAD )
					{
						position = new Vector3( 0.45f, y, z );
					}
					break;
				case 3:
					position = new Vector3( 0.44f, y, z );
					if( AppManager.PLATFORM == Platform.IPAD )
					{
						position = new Vector3( 0.6f, y, z );
					}
					break;
				}
				
				break;
			}
		}
		
		return position;
	}

	public void ClickedButtonAbility( int index )
	{
	    SoundManager.getInstance().PlayPop();
		
		ButtonAbility button = this.buttons[ index ];
		Ability ability = button.getAbility();
		// time sets both the button's pulse length and the delay before the ability returns to
		// abilitiesAvailable. An upgrade doubles it; for example, the fence lasts 20 s instead of
		// 10.
		float time = 1.0f;
		switch( ability )
		{
		case Ability.ELECTRIC_FENCE:
			time = 10.0f;
			if( GameManager.getInstance().getAbilityUpgrades().Contains( AbilityUpgrade.ELECTRIC_FENCE ) )
			{
				time *= 2.0f;
			}
			home.EnableElectricFence( time );
			break;
		case Ability.FIRE:
			time = 5.0f;
			if( GameManager.getInstance().getAbilityUpgrades().Contains( AbilityUpgrade.FIRE ) )
			{
				time *= 2.0f;
			}
			home.SpawnFireWall( time );
			break;
		case Ability.HEAL:
			time = 2.0f;
			home.HealSoldiers();
			break;
		case Ability.MINUS_ONE:
			SoundManager.getInstance().PlayMetroid();
			controller.EnableMinusOne( true );
			time = 15.0f;
			this.Invoke( "MinusOneComplete", time );
			break;
		case Ability.SHUFFLE:
			time = 2.0f;
		    SoundManager.getInstance().PlayEndFx();
			controller.Shuffle();
			break;
		case Ability.WALL:
			time = 15.0f;
			home.EnableToughWall( time );
			break;
		case Ability.WALL_HEAL:
			time = 2.0f;
			home.HealWalls();
			break;
		}
		
		button.Activate( time );
		// The coroutine is started on home, so it stops if home's object is deactivated or
		// destroyed.
		home.StartCoroutine( this.AbilityCompleted( ability, time ) );
	}

	private IEnumerator AbilityCompleted( Ability ability, float delay )
	{
		yield return new WaitForSeconds( delay );

		// List.Remove drops only the first match, so an ability added twice stays held until it
		// has completed twice.
		this.abilities.Remove( ability );
		this.abilitiesAvailable.Add( ability );
	}

	private void MinusOneComplete()
	{
		controller.EnableMinusOne( false );
	}

	private void TimeStopComplete()
	{
		controller.Pause( false );
		home.PauseEnemies( false );
	}

	public void AddAbility( Ability ability )
	{
		this.abilities.Add( ability );
		this.abilitiesAvailable.Remove( ability );
	}

	/// <summary>
	/// Both getters return the live lists, so any change a caller makes alters the panel's own
	/// state.
	/// </summary>
	public List<Ability> getAbilitiesAvailable()
	{
		return this.abilitiesAvailable;
	}

	public List<Ability> getAbilities()
	{
		return this.abilities;
	}

	public void Shake()
	{
		foreach( ButtonAbility button in this.buttons )
		{
			button.Shake();
		}
	}

}
