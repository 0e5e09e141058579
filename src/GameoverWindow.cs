/*
 * Game-over panel with a paid continue. Show gets the continue cost: 0 reveals a rewarded-ad
 * button, a negative cost means no continues are left, and a cost above the player's coins
 * disables continue. Clicking continue reads the cost back from its label, deducts it and resumes
 * the scene. A fully watched ad goes through the same path.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;


public class GameoverWindow : GameMenuWindow {

	public Button buttonContinue;
	public Button buttonWatchAd;
	public Text textCoins;
	public Text textContinue;

	public void ClickedContinue()
	{
		// The cost is parsed from textCoins, so Show must have written it first.
		int coins = int.Parse(textCoins.text);
		
		if (PlayerProfile.getInstance().DeductCoins(coins))
		{
			Hide();
			SceneController.getInstance().Continue();

			Analytics.CustomEvent("continue", new Dictionary<string, object>
			{
				{ "countries", PlayerProfile.getInstance().GetMyCountries().Count },
				{ "coins", coins },
			});
		}
		else
		{
			IOSMessage.Create("Not Enough Coins", "Earm more coins or get some from the Store.");
		}
	}

	public void ClickedReturn()
	{
		GameManager.getInstance().ReturnToLevels();
	}

	public void Show(int coins)
	{
		// The ad button appears only when continuing costs nothing.
		buttonWatchAd.gameObject.SetActive(coins == 0);

		textCoins.text = coins.ToString();

		if (coins < 0)
		{
			buttonContinue.interactable = false;
			buttonContinue.image.color = Util.GetColorDisabled();
			textContinue.text = "No More";
		}
		else if (PlayerProfile.getInstance().getCoins() < coins)
		{
			buttonContinue.interactable = false;
			buttonContinue.image.color = Util.GetColorDisabled();
		}

		// This slides to 0 with an elastic ease, not to the base posY.
		transform.DOLocalMoveY(0, ANIMATION_TIME_SHOW)
			.SetEase(Ease.OutElastic);
		
		Analytics.CustomEvent("gameOver", new Dictionary<string, object>
		{
			{ "countries", PlayerProfile.getInstance().GetMyCountries().Count },
		});
	}

	public void ClickedWatchAd()
	{
		if(Advertisement.IsReady())
		{
			var options = new ShowOptions {resultCallback = HandleShowResult};
			Advertisement.Show("rewardedVideo", options);
		}
	}
	
	private void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			// The ad button shows only when the cost is 0, so this continue deducts nothing.
			ClickedContinue();
			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			break;
		}
	}
}
