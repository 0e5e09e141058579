/*
 * Chooses which enemies appear. The constructor fixes five nationalities for the game: a set list
 * on the first campaign level, or five drawn at random from ten otherwise. It gives each
 * nationality an equal weight and unlocks special enemy types by campaign difficulty.
 * GetRandomType picks a neutral, special or plain soldier from one 0–99 roll, and
 * getRandomNationality draws a weighted nationality and lowers the winner's weight.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpawnManager
{

	public static readonly int LEVEL_BOMBER = 2;
	public static readonly int LEVEL_NEUTRAL = 1;
	public static readonly int LEVEL_TWOGUN = 4;
	public static readonly int LEVEL_ARMOR = 6;
	public static readonly int LEVEL_PARATROOPER = 8;
	public static readonly int LEVEL_MISSILE = 12;

	private static readonly int PERCENT_NEUTRAL = 5;
	private static readonly int PERCENT_PARATROOPER = 5;
	private static readonly int COUNTRIES_PER_GAME = 5;
	private static readonly float PERCENT_BALANCE = 0.1f;

	private int paratrooperCount;
	private List<Nationality> nationalities = new List<Nationality>();
	private Dictionary<Nationality, float> weights = new Dictionary<Nationality, float>();
	private List<EnemyType> specialTypes = new List<EnemyType>();

	public SpawnManager()
	{
		// Game Mode
		if( GameManager.getInstance().getMode() == GameMode.CAMPAIGN  &&   GameManager.getInstance().getDifficulty() < 1 )
		{	// Countries enabled for Level 1
			nationalities.Add( Nationality.AMERICAN );
			nationalities.Add( Nationality.BRITISH );
			nationalities.Add( Nationality.JAPANESE );
			nationalities.Add( Nationality.RUSSIAN );
			nationalities.Add( Nationality.CANADIAN );
		}
		else
		{
			nationalities.Add( Nationality.AMERICAN );
			nationalities.Add( Nationality.AUSTRALIAN );
			nationalities.Add( Nationality.BRITISH );
			nationalities.Add( Nationality.CANADIAN );
			nationalities.Add( Nationality.CHINESE );
			nationalities.Add( Nationality.FRENCH );
			nationalities.Add( Nationality.GERMANY );
			nationalities.Add( Nationality.INDIAN );
			nationalities.Add( Nationality.JAPANESE );
			nationalities.Add( Nationality.RUSSIAN );

			// Choose 5 from the list
			Util.Shuffle( nationalities );
			// After the shuffle, removing from the front until five remain keeps a random five of
			// the ten.
			while( nationalities.Count > SpawnManager.COUNTRIES_PER_GAME )
			{
				nationalities.RemoveAt( 0 );
			}
		}

		foreach( Nationality nation in nationalities )
		{
			weights.Add( nation, 1.0f );
		}

		// If story mode then set the special units depending on difficulty
		int spawnLevel = Int32.MaxValue;
		// spawnLevel starts at Int32.MaxValue, so outside the campaign every threshold below
		// passes and all four special types are enabled. In the campaign, difficulty 4, for
		// example, enables bomber and two-gun.
		if( GameManager.getInstance().getMode() == GameMode.CAMPAIGN )
		{
			spawnLevel = GameManager.getInstance().getDifficulty();
		}
		if( spawnLevel >= SpawnManager.LEVEL_BOMBER )
		{
			specialTypes.Add(EnemyType.BOMBER);
		}
		if( spawnLevel >= SpawnManager.LEVEL_TWOGUN )
		{
			specialTypes.Add(EnemyType.TWO_GUN);
		}
		if( spawnLevel >= SpawnManager.LEVEL_ARMOR )
		{
			specialTypes.Add(EnemyType.ARMORED);
		}
		if( spawnLevel >= SpawnManager.LEVEL_MISSILE )
		{
			specialTypes.Add(EnemyType.MISSILE);
		}
	}

	public EnemyType GetRandomType( List< List<SoldierEnemy> > soldiers )
	{
		Dictionary<Nationality, int> nationalityCounts = new Dictionary<Nationality, int>();
		int specialCount = 0;

		// Search the soldiers in the battlefield
		for( int i=0; i<soldiers.Count; i++ )
		{
			for( int j=0; j<soldiers[i].Count; j++ )
			{
				SoldierEnemy soldier = soldiers[i][j];
				if( ! soldier.IsKilled() )
				{
					// Special Soldiers
					if( soldier.IsSpecial() )
					{
						specialCount ++;
					}
					// Normal Soldiers
					else if( nationalityCounts.ContainsKey( soldier.getNationality() ) )
					{
						nationalityCounts[ soldier.getNationality() ] ++;
					}
					else
					{
						nationalityCounts.Add( soldier.getNationality(), 1 );
					}
				}
			}
		}

		// Fewer live specials raise the chance of another. max is the difficulty capped at 8, and
		// each special missing below max adds 2 percent. For example, difficulty 6 with 2 specials
		// alive gives (6 - 2) × 2 = 8.
		int level = GameManager.getInstance().getDifficulty();
		int max = Mathf.Min( level, 8 );
		int percentSpecial = 0;
		if( specialCount < max )
		{
			percentSpecial = ( max - specialCount ) * 2;
		}

		// The bands share one roll. At difficulty 1 or more, a roll of 0–4 gives a neutral and the
		// next percentSpecial values give a special, which is 5–12 in the example above. At
		// difficulty 0 the neutral branch is skipped and percentSpecial is 0, so a roll of 0–4
		// gives a special whenever specialTypes is non-empty.
		int r = UnityEngine.Random.Range( 0, 100 );
		if( level >= SpawnManager.LEVEL_NEUTRAL  &&  r < SpawnManager.PERCENT_NEUTRAL )
		{
			return EnemyType.NEUTRAL;
		}
		else if( r < SpawnManager.PERCENT_NEUTRAL + percentSpecial  &&  specialTypes.Count > 0 )
		{
			return specialTypes[ UnityEngine.Random.Range( 0, specialTypes.Count ) ];
		}

		// Normal Soldier
		return EnemyType.SOLDIER;
	}

	public bool SpawnParatrooper()
	{
		// Each call is an independent 5 percent chance.
		int r = UnityEngine.Random.Range( 0, 100 );
		return r < SpawnManager.PERCENT_PARATROOPER;
	}

	/**
	 * Return the soldiers nationalities
	 */
	public List<Nationality> getNationalities()
	{
		return this.nationalities;
	}

	public Nationality getRandomNationality()
	{
		Nationality nation = Nationality.NONE;
		// Uses roulette selection: a value in [0, total] picks the first nationality, in
		// dictionary enumeration order, whose running sum reaches it. With five weights of 1.0, a
		// value of 2.3 picks the third.
		float total = 0.0f;
		foreach( KeyValuePair< Nationality, float > weight in this.weights )
		{
			total += weight.Value;
		}
		
		float value = UnityEngine.Random.Range( 0, total );
		float percent = 0.0f;
		foreach( KeyValuePair< Nationality, float > weight in this.weights )
		{
			percent += weight.Value;
			if( value <= percent )
			{
				nation = weight.Key;
				break;
			}
		}
		// Balance
		if( this.weights[ nation ] > 0.0f )
		{
			this.weights[ nation ] = this.weights[ nation ] * ( 1.0f - SpawnManager.PERCENT_BALANCE );
			if( this.weights[ nation ] < 0.0f )
			{
				this.weights[ nation ] = 0.0f;
			}
		}

		return nation;
	}
}
