// Stand-in for the native popups of IOS Native and Android Native (IOSNativePopUpManager, IOSMessage, IOSDialog,
// IOSDialogResult, AndroidRateUsPopUp, AndroidDialogResult): each is shown to the host (NativeHost.OpenPopups),
// which answers the oldest open one with NativeHost.Answer.
using System;

public enum IOSDialogResult
{
	YesOk,
	NoCancel
}

public enum AndroidDialogResult
{
	RATED,
	REMIND,
	DECLINED
}

public static class IOSNativePopUpManager
{
	// A message with one OK button.
	public static void showMessage(string title, string message)
	{
		NativeHost.Show(title, message, "OK", null);
	}
}

public class IOSMessage
{
	// A message with one OK button.
	public static void Create(string title, string message)
	{
		NativeHost.Show(title, message, "OK", null);
	}
}

public class IOSDialog
{
	public event Action<IOSDialogResult> OnComplete;

	// A dialog with the buttons yes and no; OnComplete gets the host's answer.
	public static IOSDialog Create(string title, string message, string yes, string no)
	{
		IOSDialog dialog = new IOSDialog();
		NativeHost.Show(title, message, yes + "/" + no, dialog.Answer);
		return dialog;
	}

	private void Answer(bool yes)
	{
		if (OnComplete != null)
		{
			OnComplete(yes ? IOSDialogResult.YesOk : IOSDialogResult.NoCancel);
		}
	}
}

public class AndroidRateUsPopUp
{
	public event Action<AndroidDialogResult> ActionComplete;

	// A rate popup; ActionComplete gets RATED for yes (the store page url is recorded) or DECLINED for no.
	public static AndroidRateUsPopUp Create(string title, string message, string url)
	{
		AndroidRateUsPopUp popup = new AndroidRateUsPopUp();
		popup.url = url;
		NativeHost.Show(title, message, "RATE/DECLINE", popup.Answer);
		return popup;
	}

	private string url;

	private void Answer(bool yes)
	{
		if (yes)
		{
			NativeHost.Record("rate: " + url);
		}
		if (ActionComplete != null)
		{
			ActionComplete(yes ? AndroidDialogResult.RATED : AndroidDialogResult.DECLINED);
		}
	}
}
