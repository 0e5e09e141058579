/*
 * Fills the enemy info panels with damage and HP read from one hidden copy of the soldier prefab.
 * That copy is changed step by step into bomber, two-gun, armored and missile forms, and stats are
 * read after each step. In challenge mode, only forms unlocked at the current difficulty are
 * filled; the other panels keep their "?" placeholders.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoWindow : GameMenuWindow 
{
	public PanelInfo infoSoldier;
	public PanelInfo infoBomber;
	public PanelInfo infoArmored;
	public PanelInfo infoTwoGun;
	public PanelInfo infoMissile;

	public SoldierEnemy soldierPrefab;

	void Awake () 
	{
		posY = -40;	
	}

	void Start()
	{
		SoldierEnemy enemyPrefab = Instantiate(soldierPrefab);
		enemyPrefab.gameObject.SetActive (false);
		enemyPrefab.SetNationality(Nationality.NONE);
		infoSoldier.Init(enemyPrefab.getDamage(), enemyPrefab.getHP());

		// Outside challenge mode, level stays int.MaxValue, so every threshold passes and all
		// panels are filled.
		int level = int.MaxValue;

		if (GameManager.getInstance().getMode() == GameMode.CHALLENGE)
		{
			level = GameManager.getInstance().getDifficulty();
		}

		// Each Set call acts on the same instance after the earlier ones, so the stats read here
		// depend on that order.
		if (level >= SpawnManager.LEVEL_BOMBER)
		{
			enemyPrefab.SetBomber();
			infoBomber.Init(enemyPrefab.getDamage(), enemyPrefab.getHP());
		}

		if (level >= SpawnManager.LEVEL_TWOGUN)
		{
			enemyPrefab.SetTwoGun();
			infoTwoGun.Init(enemyPrefab.getDamage(), enemyPrefab.getHP());
		}

		if (level >= SpawnManager.LEVEL_ARMOR)
		{
			enemyPrefab.SetArmored();
			infoArmored.Init(enemyPrefab.getDamage(), enemyPrefab.getHP());
		}

		if (level >= SpawnManager.LEVEL_MISSILE)
		{
			enemyPrefab.SetMissle();
			infoMissile.Init(enemyPrefab.getDamage(), enemyPrefab.getHP());
		}
	}
}
