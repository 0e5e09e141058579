using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's saved progress: coins, lives, lottery boosts, upgrade levels, owned countries and
/// the tips already seen. Everything lives in PlayerPrefs, so it survives a restart.
/// </summary>
public class PlayerProfile
{
	/// <summary>
	/// Lives of a new player, and the cap that refilling stops at.
	/// </summary>
	public static int INITIAL_LIVES = 5;

	/// <summary>
	/// Each upgrade level raises its stats by a tenth of the base.
	/// </summary>
	private static readonly float PERCENT_PER_LEVEL = 0.1f;
	/// <summary>
	/// The first upgrade costs 100 coins, the next 200, then 300 and so on.
	/// </summary>
	private static readonly int UPGRADE_PRICE_BASE = 100;

	private static readonly string KEY_COINS = "Coins";
	private static readonly string KEY_LIVES = "Lives";
	private static readonly string KEY_BOOSTS = "Boosts";
	private static readonly string KEY_LIFE_LOST_TIME = "LifeLostTime";
	private static readonly string KEY_UPGRADE = "UpgradeLevel";
	private static readonly string KEY_COUNTRIES = "Countries";
	private static readonly string KEY_SEEN = "Seen";

	// Countries are saved as "name:stars;name:stars"; no country name holds ';' or ':'.
	private static readonly char SEPARATOR_COUNTRY = ';';
	private static readonly char SEPARATOR_STARS = ':';

	private static PlayerProfile instance;

	public static PlayerProfile getInstance()
	{
		if (instance == null)
		{
			instance = new PlayerProfile();
		}
		return instance;
	}

	public int getCoins()
	{
		return PlayerPrefs.GetInt(KEY_COINS, 0);
	}

	public void AwardCoins(int coins)
	{
		PlayerPrefs.SetInt(KEY_COINS, getCoins() + coins);
		Debug.Log("Profile: +" + coins + " coins = " + getCoins());
	}

	/// <summary>
	/// Takes the coins, or returns false and takes nothing when there are not enough.
	/// </summary>
	public bool DeductCoins(int coins)
	{
		if (getCoins() < coins)
		{
			return false;
		}
		PlayerPrefs.SetInt(KEY_COINS, getCoins() - coins);
		Debug.Log("Profile: -" + coins + " coins = " + getCoins());
		return true;
	}

	public int getLives()
	{
		return PlayerPrefs.GetInt(KEY_LIVES, INITIAL_LIVES);
	}

	/// <summary>
	/// Takes one life, or returns false when none is left. When the lives fall below the cap and
	/// no refill countdown runs yet, the countdown starts now (LifeBar refills from it).
	/// </summary>
	public bool DecrementLife()
	{
		int lives = getLives();
		if (lives <= 0)
		{
			return false;
		}

		// A countdown runs only while lives were already below the cap; a mark left from before
		// the lives were full is old and is replaced.
		bool countdownRunning = getLifeLostTime() > 0 && lives < INITIAL_LIVES;
		if (lives - 1 < INITIAL_LIVES && ! countdownRunning)
		{
			PlayerPrefs.SetString(KEY_LIFE_LOST_TIME, Util.CurrentTime().ToString());
		}

		PlayerPrefs.SetInt(KEY_LIVES, lives - 1);
		Debug.Log("Profile: lives = " + (lives - 1));
		return true;
	}

	public void AwardLife()
	{
		PlayerPrefs.SetInt(KEY_LIVES, getLives() + 1);
		Debug.Log("Profile: lives = " + getLives());
	}

	/// <summary>
	/// When the refill countdown started, in seconds (Util.CurrentTime); 0 when none runs.
	/// </summary>
	public long getLifeLostTime()
	{
		long time;
		if (long.TryParse(PlayerPrefs.GetString(KEY_LIFE_LOST_TIME, string.Empty), out time))
		{
			return time;
		}
		return 0;
	}

	public int getBoosts()
	{
		return PlayerPrefs.GetInt(KEY_BOOSTS, 0);
	}

	public void AwardBoost()
	{
		PlayerPrefs.SetInt(KEY_BOOSTS, getBoosts() + 1);
	}

	public void ResetBoost()
	{
		PlayerPrefs.SetInt(KEY_BOOSTS, 0);
	}

	/// <summary>
	/// Levels start at 0; the training window shows them from 1.
	/// </summary>
	public int GetUpgradeLevel(Upgrade upgrade)
	{
		return PlayerPrefs.GetInt(KEY_UPGRADE + upgrade, 0);
	}

	public int getUpgradePrice(Upgrade upgrade)
	{
		return UPGRADE_PRICE_BASE * (GetUpgradeLevel(upgrade) + 1);
	}

	/// <summary>
	/// Pays for the next level and raises it, or returns false when the coins are short.
	/// </summary>
	public bool Upgrade(Upgrade upgrade)
	{
		if (! DeductCoins(getUpgradePrice(upgrade)))
		{
			return false;
		}
		PlayerPrefs.SetInt(KEY_UPGRADE + upgrade, GetUpgradeLevel(upgrade) + 1);
		Debug.Log("Profile: " + upgrade + " level " + GetUpgradeLevel(upgrade));
		return true;
	}

	public int getWallHP()
	{
		return Util.GetUpgradedValue(Wall.HP, GetUpgradeLevel(global::Upgrade.WALL), PERCENT_PER_LEVEL);
	}

	public int getSoldierHP()
	{
		return Util.GetUpgradedValue(SoldierHome.HP, GetUpgradeLevel(global::Upgrade.SOLDIER), PERCENT_PER_LEVEL);
	}

	public int getSoldierDamage()
	{
		return Util.GetUpgradedValue(SoldierHome.DAMAGE, GetUpgradeLevel(global::Upgrade.SOLDIER), PERCENT_PER_LEVEL);
	}

	public int getCannonHP()
	{
		return Util.GetUpgradedValue(Cannon.HP, GetUpgradeLevel(global::Upgrade.CANNON), PERCENT_PER_LEVEL);
	}

	/// <summary>
	/// Shots per base recovery time: 1 at level 0 (shown as 100 percent), 1.1 at level 1.
	/// </summary>
	public float getCannonSpeed()
	{
		return Util.GetUpgradedValue(Cannon.SPEED, GetUpgradeLevel(global::Upgrade.CANNON), PERCENT_PER_LEVEL);
	}

	/// <summary>
	/// The countries taken so far with their best stars, in the order they were taken.
	/// </summary>
	public List<CountryInfo> GetMyCountries()
	{
		List<CountryInfo> countries = new List<CountryInfo>();
		string saved = PlayerPrefs.GetString(KEY_COUNTRIES, string.Empty);
		foreach (string entry in saved.Split(SEPARATOR_COUNTRY))
		{
			int index = entry.LastIndexOf(SEPARATOR_STARS);
			if (index <= 0)
			{
				continue;
			}
			int stars;
			int.TryParse(entry.Substring(index + 1), out stars);
			countries.Add(new CountryInfo(entry.Substring(0, index), stars));
		}
		return countries;
	}

	/// <summary>
	/// Adds the country, or keeps its best stars when it was taken before.
	/// </summary>
	public void CompleteLevel(string country, int stars)
	{
		List<CountryInfo> countries = GetMyCountries();
		CountryInfo found = countries.Find(c => c.name == country);
		if (found == null)
		{
			countries.Add(new CountryInfo(country, stars));
		}
		else if (stars > found.stars)
		{
			found.stars = stars;
		}

		List<string> entries = new List<string>();
		foreach (CountryInfo info in countries)
		{
			entries.Add(info.name + SEPARATOR_STARS + info.stars);
		}
		PlayerPrefs.SetString(KEY_COUNTRIES, string.Join(SEPARATOR_COUNTRY.ToString(), entries));
		Debug.Log("Profile: completed " + country + " with " + stars + " stars, countries = " + countries.Count);
	}

	/// <summary>
	/// Whether the key was seen before; the first call records it and returns false, every later
	/// call returns true.
	/// </summary>
	public bool HasSeen(string key)
	{
		if (PlayerPrefs.HasKey(KEY_SEEN + key))
		{
			return true;
		}
		PlayerPrefs.SetInt(KEY_SEEN + key, 1);
		return false;
	}
}
