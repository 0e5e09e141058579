// Stand-in for Android Native's Google Play services (GooglePlayConnection, GooglePlayManager, GooglePlayerTemplate):
// nobody is signed in; leaderboards, scores and achievements are recorded in NativeHost.Records.
using System;
using SA.Common.Pattern;

public class GooglePlayConnection : Singleton<GooglePlayConnection>
{
	public static event Action ActionPlayerConnected;
	public static event Action ActionPlayerDisconnected;

	// Records the attempt; nobody is signed in here, so ActionPlayerConnected is never raised.
	public void Connect()
	{
		NativeHost.Record("sign-in: google play (nobody signed in)");
	}

	internal static void ClearEvents()
	{
		ActionPlayerConnected = null;
		ActionPlayerDisconnected = null;
	}
}

public class GooglePlayerTemplate
{
	public string name { get; } = "";
}

public class GooglePlayManager : Singleton<GooglePlayManager>
{
	private readonly GooglePlayerTemplate nobody = new GooglePlayerTemplate();

	public string currentAccount
	{
		get { return ""; }
	}

	public GooglePlayerTemplate player
	{
		get { return nobody; }
	}

	public void ShowLeaderBoardById(string leaderboardId)
	{
		NativeHost.Record("leaderboard shown: " + leaderboardId);
	}

	public void SubmitScoreById(string leaderboardId, long score)
	{
		NativeHost.Record("score: " + leaderboardId + " = " + score);
	}

	public void UnlockAchievement(string achievementId)
	{
		NativeHost.Record("achievement: " + achievementId);
	}
}
