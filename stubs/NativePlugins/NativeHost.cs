// Host side of the native plug-in stand-ins (not part of any plug-in): what the services were asked, the open
// popups and their answers, and a reset to a fresh process's state.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class NativeHost
{
	private class Popup
	{
		public string title;
		public string message;
		public string buttons;
		public Action<bool> answer;
	}

	// Readable lines, in order: "sign-in: google play (nobody signed in)", "leaderboard shown: ID",
	// "score: ID = N", "achievement: ID", "store page: ID", "share: TARGET | CAPTION | MESSAGE | WxH",
	// "purchase: ID (unpaid)", "popup: TITLE: MESSAGE [BUTTONS]" ...
	public static readonly List<string> Records = new List<string>();

	private static readonly List<Popup> popups = new List<Popup>();
	private static readonly List<Action> resets = new List<Action>();

	// "TITLE: MESSAGE [YES/NO]" of each open popup, oldest first ([OK] for a message; line breaks shown as spaces).
	public static IEnumerable<string> OpenPopups
	{
		get
		{
			List<string> lines = new List<string>();
			foreach (Popup popup in popups)
			{
				lines.Add(Describe(popup));
			}
			return lines;
		}
	}

	// Answers the oldest open popup (any answer is OK for a message); false if none is open.
	public static bool Answer(bool yes)
	{
		if (popups.Count == 0)
		{
			return false;
		}
		Popup popup = popups[0];
		popups.RemoveAt(0);
		Debug.Log("Native popup answered " + (yes ? "yes" : "no") + ": " + Describe(popup));
		if (popup.answer != null)
		{
			try
			{
				popup.answer(yes);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
		return true;
	}

	// Forgets records, popups, singletons and static event subscribers.
	public static void Reset()
	{
		Records.Clear();
		popups.Clear();
		foreach (Action reset in resets)
		{
			reset();
		}
		resets.Clear();
		GooglePlayConnection.ClearEvents();
		GameCenterManager.ClearEvents();
		IOSInAppPurchaseManager.ClearEvents();
	}

	internal static void Record(string line)
	{
		Records.Add(line);
	}

	internal static void OnReset(Action reset)
	{
		resets.Add(reset);
	}

	internal static void Show(string title, string message, string buttons, Action<bool> answer)
	{
		Popup popup = new Popup { title = title, message = message, buttons = buttons, answer = answer };
		popups.Add(popup);
		Record("popup: " + Describe(popup));
		Debug.Log("Native popup shown: " + Describe(popup));
	}

	private static string Describe(Popup popup)
	{
		string text = popup.title + ": " + popup.message + " [" + popup.buttons + "]";
		return text.Replace("\r", "").Replace("\n", " ");
	}
}
