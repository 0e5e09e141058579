/*
 * Persistent app-level controller: the first instance survives scene loads and later copies
 * destroy themselves. On start it sets a 30 fps target, classifies the screen shape and
 * initializes tweening. It then connects to Google Play, the iOS store and Game Center before
 * opening the intro or the main menu. Platform and store results arrive through event handlers
 * attached in Start; completed purchases award coins, play the coin particle effect and are
 * reported to Unity Analytics. It also picks scene music after each scene load, runs the rate-us
 * dialog and holds the loading flag that PanelLoading sets.
 */
using System;
using System.Collections.Generic;
using SA.Common.Models;
using SA.Common.Pattern;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

public class AppManager : MonoBehaviour
{
	/// <summary>
	/// Prices reported to Analytics in USD; each pairs by number with a PACKAGE_n product ID and a
	/// PACKAGE_n_REWARD coin amount in OnTransactionComplete.
	/// </summary>
	public static readonly decimal PACKAGE_1_PRICE = 0.99M;
	public static readonly decimal PACKAGE_2_PRICE = 1.99M;
	public static readonly decimal PACKAGE_3_PRICE = 4.99M;
	public static readonly decimal PACKAGE_4_PRICE = 9.99M;

	// Army Crush 2
	public const string PACKAGE_1 = "armycrush2.coins.small";
	public const string PACKAGE_2 = "armycrush2.coins.medium";
	public const string PACKAGE_3 = "armycrush2.coins.large";
	public const string PACKAGE_4 = "armycrush2.coins.deluxe";

	public const int PACKAGE_1_REWARD = 1000;
	public const int PACKAGE_2_REWARD = 2200;
	public const int PACKAGE_3_REWARD = 6000;
	public const int PACKAGE_4_REWARD = 15000;

	public static readonly string APP_URL = "https://armycrush2.example/app";

	/// <summary>
	/// Set once in Start from the screen's height-to-width ratio; static so other code can read it
	/// without an instance.
	/// </summary>
	public static Platform PLATFORM;

	private static AppManager instance;
	/// <summary>
	/// Static so it survives scene reloads: Awake uses it to tell the first instance from later
	/// duplicates.
	/// </summary>
	private static bool created = false;
	/// <summary>
	/// Starts true and changes only through setLoading, which PanelLoading calls when it shows and
	/// dismisses.
	/// </summary>
	private bool loadingOn = true;

	/// <summary>
	/// Lazily caches the first AppManager found; logs when more than one exists, and indexing
	/// managers[0] throws when none does.
	/// </summary>
	public static AppManager getInstance()
	{
		if (instance == null)
		{
			UnityEngine.Object[] managers = FindObjectsOfType(typeof(AppManager));
			if (managers.Length > 1)
				Debug.Log("More than one instance of AppManager was created");
			instance = (AppManager) managers[0];
		}
		return instance;
	}

	void Awake()
	{
		if (!created)
		{
			// this is the first instance - make it persist
			DontDestroyOnLoad(this);
			created = true;
		}
		else
		{
			// this must be a duplicate from a scene reload - DESTROY!
			Destroy(this.gameObject);
		}
	}

	// Use this for initialization
	void Start()
	{
		// So it will look smooth if there's a lot of running effects going on
		Application.targetFrameRate = 30;

		// Integer math truncates the tenfold ratio: a screen 1136 tall and 640 wide gives 11360 /
		// 640 = 17, so PLATFORM becomes IPHONE_5_6; any ratio other than 17, 15 or 13, including
		// landscape sizes, falls to OTHER.
		int ratio = Screen.height * 10 / Screen.width;

		if (ratio == 17)
			PLATFORM = Platform.IPHONE_5_6;
		else if (ratio == 15)
			PLATFORM = Platform.IPHONE_4;
		else if (ratio == 13) // IPAD
			PLATFORM = Platform.IPAD;
		else
			PLATFORM = Platform.OTHER;

		Debug.Log("Platform: " + PLATFORM);

		DG.Tweening.DOTween.Init();

		// Handlers are attached before Connect, LoadStore and Init so that results raised by those
		// calls reach them.
		GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
		GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;

		Singleton<GooglePlayConnection>.Instance.Connect();

		IOSInAppPurchaseManager.OnTransactionComplete += OnTransactionComplete;
		IOSInAppPurchaseManager.OnStoreKitInitComplete += OnStoreKitInitComplete;
		IOSInAppPurchaseManager.OnVerificationComplete += HandleOnVerificationComplete;
		Singleton<IOSInAppPurchaseManager>.Instance.LoadStore();

		GameCenterManager.OnAuthFinished += OnAuthFinished;
		GameCenterManager.OnLeadrboardInfoLoaded += OnLeadrboardInfoLoaded;
		GameCenterManager.OnScoreSubmitted += OnScoreSubmitted;
		GameCenterManager.Init();

		// First launch shows the intro; once the profile records INTRO as seen, start goes
		// straight to the main menu.
		if (PlayerProfile.getInstance().HasSeen("INTRO"))
			LoadMainMenu();
		else
			LoadIntro();
	}

	/// <summary>
	/// Pairing this with the removal in OnDisable keeps the static sceneLoaded event from calling a
	/// disabled or destroyed instance.
	/// </summary>
	void OnEnable()
	{
		SceneManager.sceneLoaded += OnLevelFinishedLoading;
	}

	void OnDisable()
	{
		SceneManager.sceneLoaded -= OnLevelFinishedLoading;
	}

	public void LoadIntro()
	{
		SceneManager.LoadScene("SceneIntro");
	}

	public void LoadMainMenu()
	{
		SceneManager.LoadScene("SceneMainMenu");
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
			Debug.Log("Application paused.");
		else
			Debug.Log("Application has resumed");
	}

	/// <summary>
	/// On success logs the player and requests campaign leaderboard info, which arrives in
	/// OnLeadrboardInfoLoaded.
	/// </summary>
	void OnAuthFinished(Result res)
	{
		if (res.IsSucceeded)
		{
			Debug.Log("Player Authed, ID: " + GameCenterManager.Player.Id + "\nAlias: " + GameCenterManager.Player.Alias);
			GameCenterManager.LoadLeaderboardInfo(GameManager.LEADERBOARD_CAMPAIGN);

		}
		else
			Debug.Log("Game Center Player authentication failed");
	}

	/// <summary>
	/// The outcome arrives later through OnTransactionComplete, not as a return value.
	/// </summary>
	public void BuyItem(string productId)
	{
		Singleton<IOSInAppPurchaseManager>.Instance.BuyProduct(productId);
	}

	void OnTransactionComplete(IOSStoreKitResult response)
	{
		Debug.Log("OnTransactionComplete: " + response.ProductIdentifier);

		if (response.State == InAppPurchaseState.Purchased)
		{
			CameraBackground.getInstance().PlayCoins();

			decimal price = 0;

			// Product ID selects price and reward: PACKAGE_2 records 1.99 and awards 2200 coins;
			// an unrecognized ID logs an error, awards nothing and leaves price at 0 for the
			// Analytics call below.
			switch (response.ProductIdentifier)
			{
				case PACKAGE_1:
					price = PACKAGE_1_PRICE;
					PlayerProfile.getInstance().AwardCoins(PACKAGE_1_REWARD);
					break;
				case PACKAGE_2:
					price = PACKAGE_2_PRICE;
					PlayerProfile.getInstance().AwardCoins(PACKAGE_2_REWARD);
					break;
				case PACKAGE_3:
					price = PACKAGE_3_PRICE;
					PlayerProfile.getInstance().AwardCoins(PACKAGE_3_REWARD);
					break;
				case PACKAGE_4:
					price = PACKAGE_4_PRICE;
					PlayerProfile.getInstance().AwardCoins(PACKAGE_4_REWARD);
					break;
				default:
					Debug.LogError("Unrecognized package purchased");
					break;
			}

			Analytics.Transaction(response.ProductIdentifier, price, "USD", response.Receipt, null);
		}
		else if (response.State == InAppPurchaseState.Failed)
			IOSNativePopUpManager.showMessage("Transaction Failed", "Error code: " + response.Error.Code + "\nError description:" + response.Error.Message);

		// Runs for every state, not only Purchased and Failed, so analytics receives each
		// transaction outcome.
		Debug.Log("OnTransactionComplete: state=" + response.State);
		Analytics.CustomEvent("transaction", new Dictionary<string, object>
		{
		  { "state", response.State }
		});
	}

	void HandleOnVerificationComplete(IOSStoreKitVerificationResponse response)
	{
		Debug.Log("Verification Transaction verification status: " + response.status.ToString());
		Debug.Log("ORIGINAL JSON: " + response.originalJSON);
	}

	void OnStoreKitInitComplete(Result result)
	{
		if (result.IsSucceeded)
			Debug.Log("StoreKit Init Succeeded, Available products count: " + Singleton<IOSInAppPurchaseManager>.Instance.Products.Count);
		else
			Debug.Log("StoreKit Init Failed, Error code: " + result.Error.Code + "\nError description:" + result.Error.Message);
	}

	/// <summary>
	/// On success logs the player's all-time global score and rank, then reports a score of 0 to
	/// the campaign leaderboard; failures are ignored.
	/// </summary>
	void OnLeadrboardInfoLoaded(GK_LeaderboardResult result)
	{
		if (result.IsSucceeded)
		{
			GK_Score score = result.Leaderboard.GetCurrentPlayerScore(GK_TimeSpan.ALL_TIME, GK_CollectionType.GLOBAL);

			Debug.Log("Leaderboard " + score.LeaderboardId + " Score: " + score.LongScore + "\nRank:" + score.Rank);

			GameCenterManager.ReportScore(0, GameManager.LEADERBOARD_CAMPAIGN, 0);
		}
	}

	void OnScoreSubmitted(GK_LeaderboardResult result)
	{
		if (result.IsSucceeded)
		{
			GK_Score score = result.Leaderboard.GetCurrentPlayerScore(GK_TimeSpan.ALL_TIME, GK_CollectionType.GLOBAL);

			Debug.Log("Leaderboard " + score.LongScore + " Score: " + score.LongScore + "\nRank:" + score.Rank);
		}
	}

	public void ShowRatePopup()
	{

		AndroidRateUsPopUp popup = AndroidRateUsPopUp.Create("Enjoy ArmyCrush 2?", "Please review to support future updates!", "market://details?id=com.evdevo.armycrush2");
		popup.ActionComplete += OnRatePopUpClose;
	}

	void OnRatePopUpClose(AndroidDialogResult result)
	{
		// RATED and DECLINED both store RatePopupDisabled = 1; REMIND and any other result store
		// nothing.
		switch (result)
		{
			case AndroidDialogResult.RATED:
				PlayerPrefs.SetInt("RatePopupDisabled", 1);
				break;
			case AndroidDialogResult.REMIND:
				break;
			case AndroidDialogResult.DECLINED:
				PlayerPrefs.SetInt("RatePopupDisabled", 1);
				break;
		}

		// Every close is reported with the result and how many countries the player owns.
		Analytics.CustomEvent("ratePopUp", new Dictionary<string, object>
		{
			{ "result", result },
			{ "countries", PlayerProfile.getInstance().GetMyCountries().Count }
		});
	}

	public void setLoading(bool on)
	{
		loadingOn = on;
	}

	public bool IsLoadingOn()
	{
		return loadingOn;
	}

	/// <summary>
	/// Plays the music that belongs to the loaded scene
	/// </summary>
	void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
	{
		// Scenes not listed, such as the intro, leave current music untouched; menu and world
		// share a track, and PlayMusicMenu only starts a stopped source, so moving between them
		// doesn't restart it.
		switch (scene.name)
		{
			case "SceneMainMenu":
			case "SceneWorld":
				MusicManager.getInstance().PlayMusicMenu();
				break;
			case "SceneGame":
				MusicManager.getInstance().PlayMusicGame();
				break;
		}
	}

	/// <summary>
	/// Logs the signed-in player's name and account, then submits a score of 0 to the Google Play
	/// campaign leaderboard.
	/// </summary>
	private void OnPlayerConnected()
	{
		Debug.Log("Google Play: Player Connected " + Singleton<GooglePlayManager>.Instance.player.name + "(" + Singleton<GooglePlayManager>.Instance.currentAccount + ")");


		Singleton<GooglePlayManager>.Instance.SubmitScoreById(GameManager.LEADERBOARD_CAMPAIGN_GOOGLE, 0);
	}

	private void OnPlayerDisconnected()
	{
		Debug.Log("Google Play: Player Disconnected");
	}
}
