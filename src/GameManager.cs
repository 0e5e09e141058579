/*
 * Holds the state of the current run (mode, status, kill count, difficulty, chosen country and
 * ability upgrades), read and updated through plain getters and setters. StartGame resets status
 * and kills, derives difficulty from country counts in groups of LEVELS_PER_DIFFICULTY, then loads
 * the game scene. Navigation loads the world scene directly or routes through AppManager for the
 * main menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
	public static readonly string LEADERBOARD_CAMPAIGN = "armycrush2.leaderboard.campaign";
	public static readonly string LEADERBOARD_CAMPAIGN_GOOGLE = "YOUR_GOOGLE_PLAY_LEADERBOARD_ID";

	public static readonly float GAME_SECOND = 1.0f;
	public static readonly int CONTINUE_COST_BASE = 100;
	public static readonly int LEVELS_PER_DIFFICULTY = 5;

	private static GameManager instance;

	private GameMode mode;
	private GameStatus status;
	private int killCount;
	private int difficulty;
	private string currentCountry;
	private int countriesCount;

	private List<AbilityUpgrade> abilityUpgrades = new List<AbilityUpgrade>();

	/// <summary>
	/// Nothing in this class keeps the instance across scene loads; the reference is found lazily
	/// and indexing throws when none exists.
	/// </summary>
	public static GameManager getInstance()
	{
		if (instance == null)
		{
			UnityEngine.Object[] managers = FindObjectsOfType(typeof(GameManager));
			if (managers.Length > 1)
				Debug.Log("More than one instance of GameManager was created");
			instance = (GameManager) managers[0];
		}
		return instance;
	}

	public void StartGame(GameMode mode)
	{
		status = GameStatus.STARTED;
		killCount = 0;
		this.mode = mode;

		switch (mode)
		{
			case GameMode.CAMPAIGN:
				// Integer division groups owned countries in fives: 12 owned countries give
				// difficulty 2, none gives 0.
				difficulty = PlayerProfile.getInstance().GetMyCountries().Count / LEVELS_PER_DIFFICULTY;
				break;
			case GameMode.CHALLENGE:
				// Uses the fixed total of 177, so difficulty is 177 / 5 = 35; modes not listed
				// keep the previous difficulty because the switch has no default.
				difficulty = GameManager.getInstance().GetCountriesCount() / LEVELS_PER_DIFFICULTY;
				break;
		}
		Debug.Log("StartGame mode=" + mode + " difficulty=" + difficulty);

		SceneManager.LoadScene("SceneGame");
	}

	public void ReturnToMainMenu()
	{
		AppManager.getInstance().LoadMainMenu();
	}

	public void ReturnToLevels()
	{
		SceneManager.LoadScene("SceneWorld");
	}

	public int getDifficulty()
	{
		return difficulty;
	}

	public void ClearAbilityUpgrades()
	{
		abilityUpgrades.Clear();
	}

	public void AddAbilityUpgrade(AbilityUpgrade upgrade)
	{
		abilityUpgrades.Add(upgrade);
	}

	/// <summary>
	/// Returns the live list, so changes by callers alter the stored upgrades; ClearAbilityUpgrades
	/// empties it.
	/// </summary>
	public List<AbilityUpgrade> getAbilityUpgrades()
	{
		return abilityUpgrades;
	}

	public GameMode getMode()
	{
		return mode;
	}

	public void IncrementKillCount()
	{
		killCount++;
	}

	public int getKillCount()
	{
		return killCount;
	}

	public void SetStatus(GameStatus status)
	{
		this.status = status;
	}

	public GameStatus getStatus()
	{
		return status;
	}

	public void SetCurrentCountry(string country)
	{
		currentCountry = country;
	}

	public string GetCurrentCountry()
	{
		return currentCountry;
	}

	public int GetCountriesCount()
	{
		return 177;
	}

	/// <summary>
	/// Grows by 20 per owned country, from 60 at none to 140 at four, then jumps to a fixed 180
	/// from five countries on.
	/// </summary>
	public int GetGameTime()
	{
		int myCountries = PlayerProfile.getInstance().GetMyCountries().Count;
		if (myCountries < 5)
			return myCountries * 20 + 60;
		return 180;
	}
}
