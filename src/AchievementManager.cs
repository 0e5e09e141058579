using SA.Common.Pattern;
using UnityEngine;

/// <summary>
/// Unlocks the match achievements on Google Play from a battle's match counts. Each achievement is
/// unlocked once; the unlocked ones are remembered in PlayerPrefs.
/// </summary>
public static class AchievementManager
{
	public static readonly string ACHIEVEMENT_MATCH_10_GOOGLE = "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_MATCH_10";
	public static readonly string ACHIEVEMENT_MATCH_50_GOOGLE = "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_MATCH_50";
	public static readonly string ACHIEVEMENT_MATCH_100_GOOGLE = "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_MATCH_100";
	public static readonly string ACHIEVEMENT_LONG_MATCH_1_GOOGLE = "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_LONG_MATCH_1";
	public static readonly string ACHIEVEMENT_LONG_MATCH_10_GOOGLE = "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_LONG_MATCH_10";
	public static readonly string ACHIEVEMENT_LONG_MATCH_25_GOOGLE = "YOUR_GOOGLE_PLAY_ACHIEVEMENT_ID_LONG_MATCH_25";

	private static readonly string KEY_UNLOCKED = "Achievement";

	/// <summary>
	/// Matches made in one battle: 10, 50 and 100.
	/// </summary>
	public static void CheckMatch(int matchCount)
	{
		Check(matchCount, 10, ACHIEVEMENT_MATCH_10_GOOGLE);
		Check(matchCount, 50, ACHIEVEMENT_MATCH_50_GOOGLE);
		Check(matchCount, 100, ACHIEVEMENT_MATCH_100_GOOGLE);
	}

	/// <summary>
	/// Long matches (combos) made in one battle: 1, 10 and 25.
	/// </summary>
	public static void CheckLongMatch(int longMatchCount)
	{
		Check(longMatchCount, 1, ACHIEVEMENT_LONG_MATCH_1_GOOGLE);
		Check(longMatchCount, 10, ACHIEVEMENT_LONG_MATCH_10_GOOGLE);
		Check(longMatchCount, 25, ACHIEVEMENT_LONG_MATCH_25_GOOGLE);
	}

	private static void Check(int count, int threshold, string achievementId)
	{
		if (count < threshold || PlayerPrefs.HasKey(KEY_UNLOCKED + achievementId))
		{
			return;
		}
		PlayerPrefs.SetInt(KEY_UNLOCKED + achievementId, 1);
		Singleton<GooglePlayManager>.Instance.UnlockAchievement(achievementId);
		Debug.Log("Achievement unlocked: " + achievementId);
	}
}
