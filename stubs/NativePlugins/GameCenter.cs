// Stand-in for IOS Native's Game Center (GameCenterManager, GK_Player, GK_LeaderboardResult, GK_Leaderboard, GK_Score,
// GK_TimeSpan, GK_CollectionType): nobody is signed in; leaderboard requests and scores are recorded in NativeHost.Records.
using System;
using SA.Common.Models;

public enum GK_TimeSpan
{
	TODAY,
	WEEK,
	ALL_TIME
}

public enum GK_CollectionType
{
	GLOBAL,
	FRIENDS
}

public class GK_Player
{
	public string Id { get; } = "";
	public string Alias { get; } = "";
}

public class GK_Score
{
	public string LeaderboardId { get; }
	public long LongScore { get; }
	public int Rank { get; }
}

public class GK_Leaderboard
{
	public GK_Score GetCurrentPlayerScore(GK_TimeSpan timeSpan, GK_CollectionType collection)
	{
		return new GK_Score();
	}
}

public class GK_LeaderboardResult
{
	public bool IsSucceeded { get; }
	public GK_Leaderboard Leaderboard { get; }
}

public static class GameCenterManager
{
	private static readonly GK_Player nobody = new GK_Player();

	public static event Action<Result> OnAuthFinished;
	public static event Action<GK_LeaderboardResult> OnLeadrboardInfoLoaded;
	public static event Action<GK_LeaderboardResult> OnScoreSubmitted;

	// Nobody is signed in: an empty player, never null.
	public static GK_Player Player
	{
		get { return nobody; }
	}

	// Records the attempt and answers OnAuthFinished with a failed Result.
	public static void Init()
	{
		NativeHost.Record("sign-in: game center (nobody signed in)");
		if (OnAuthFinished != null)
		{
			OnAuthFinished(new Result(new Error(1, "not signed in")));
		}
	}

	public static void LoadLeaderboardInfo(string leaderboardId)
	{
		NativeHost.Record("leaderboard info: " + leaderboardId);
	}

	public static void ReportScore(long score, string leaderboardId, long context)
	{
		NativeHost.Record("score: " + leaderboardId + " = " + score);
	}

	internal static void ClearEvents()
	{
		OnAuthFinished = null;
		OnLeadrboardInfoLoaded = null;
		OnScoreSubmitted = null;
	}
}
