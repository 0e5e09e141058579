using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Small helpers shared by the game's scripts.
/// </summary>
public static class Util
{
	/// <summary>
	/// Seconds as "m:ss", e.g. 60 gives "1:00", 59 gives "0:59" and 605 gives "10:05".
	/// </summary>
	public static string ConvertSecondsToText(int seconds)
	{
		return (seconds / 60) + ":" + (seconds % 60).ToString("00");
	}

	/// <summary>
	/// Shuffles the list in place (Fisher-Yates).
	/// </summary>
	public static void Shuffle<T>(List<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			T value = list[i];
			list[i] = list[j];
			list[j] = value;
		}
	}

	/// <summary>
	/// The base value raised by a fraction per level, rounded to the nearest whole number: e.g.
	/// (5, 3, 0.1) gives 5 x 1.3 = 6.5, rounded to 7.
	/// </summary>
	public static int GetUpgradedValue(int baseValue, int level, float percentPerLevel)
	{
		double value = baseValue * (1.0 + level * (double)percentPerLevel);
		return (int)Math.Round(value, MidpointRounding.AwayFromZero);
	}

	/// <summary>
	/// The base value raised by a fraction per level: e.g. (1, 5, 0.02) gives 1.1.
	/// </summary>
	public static float GetUpgradedValue(float baseValue, int level, float percentPerLevel)
	{
		return baseValue * (1.0f + level * percentPerLevel);
	}

	/// <summary>
	/// Every value of the enum T, in declaration order, as a new list the caller may change.
	/// </summary>
	public static List<T> GetEnumsValues<T>()
	{
		List<T> values = new List<T>();
		foreach (T value in Enum.GetValues(typeof(T)))
		{
			values.Add(value);
		}
		return values;
	}

	/// <summary>
	/// Grey tint for a button that cannot be used.
	/// </summary>
	public static Color GetColorDisabled()
	{
		return new Color(0.5f, 0.5f, 0.5f, 1.0f);
	}

	/// <summary>
	/// Now, in seconds since 1970-01-01 UTC.
	/// </summary>
	public static long CurrentTime()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}
}
