/*
 * Window for a chosen country: it shows the country name and earned stars, and offers either Play
 * or a power-up Spin. With five or more owned countries, Spin replaces Play and the lottery panel
 * is enabled. ClickedSpin spends a life, clears boosts and upgrades, animates dots on the Spin
 * button and starts the panel spin. When the spin completes, Play is swapped back in. ClickedPlay
 * records the country and starts the campaign once the loading panel has finished showing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using DG.Tweening;

public class LevelWindow : MenuWindow {

	public SceneWorld sceneWorld;
	public Text textLevel;
	public PanelLottery panelLottery;
	public Button buttonSpin;
	public Button buttonPlay;
	public PanelLoading panelLoading;

	private List<Star> stars = new List<Star>();

	// Use this for initialization
	void Awake () {
		foreach (Star star in GetComponentsInChildren<Star>()) {
			stars.Add(star);
		}
	}

	void Start() {
		// Spin is offered instead of Play only from five owned countries upward.
		if (PlayerProfile.getInstance().GetMyCountries().Count >= 5) {
			buttonSpin.gameObject.SetActive(true);
			buttonPlay.gameObject.SetActive(false);
			panelLottery.Enable();
		} 
		panelLottery.OnSpinComplete += () =>
		{
			CancelInvoke("AnimateWaitingText");
			buttonSpin.gameObject.SetActive(false);
			buttonPlay.gameObject.SetActive(true);
		};
	}

	/// <summary>
	/// Called every 0.4 s, this cycles the button label through "", ".", "..", "..." and back to
	/// empty.
	/// </summary>
	private void AnimateWaitingText () {
		Text text = buttonSpin.GetComponentInChildren<Text>();
		if (text.text.Length < 3) {
			text.text += ".";
		} else {
			text.text = string.Empty;
		}
	}

	public void ClickedSpin() {
		SoundManager.getInstance().PlayPop();
		// If no life can be spent, nothing is reset and a dialog is shown. A YesOk result opens
		// the buy-life window.
		if (PlayerProfile.getInstance().DecrementLife()) {
			GameManager.getInstance().SetStatus(GameStatus.STARTING);
			buttonSpin.interactable = false;
			PlayerProfile.getInstance().ResetBoost();
			GameManager.getInstance().ClearAbilityUpgrades();
			Text spinningText = buttonSpin.GetComponentInChildren<Text>();
			spinningText.fontSize = 150;
			InvokeRepeating("AnimateWaitingText", 0, 0.4f);
			panelLottery.Spin();
		} else {
			IOSDialog dialog = IOSDialog.Create ("Oops", "You're out of lives!", "Get Lives", "Wait");
			dialog.OnComplete += OnDialogClose;
		}
	}

	public void ClickedPlay() {
		SoundManager.getInstance().PlayPop();
		// Play is disabled right away, so repeated taps cannot queue further loading callbacks.
		buttonPlay.interactable = false;
		GameManager.getInstance().SetCurrentCountry (textLevel.text);
		panelLoading.OnShowComplete += () =>
		{
			GameManager.getInstance().StartGame(GameMode.CAMPAIGN);
		};
		panelLoading.Show();
	}

	void OnDialogClose(IOSDialogResult result)
	{
		switch (result)
		{
		case IOSDialogResult.YesOk:
			// Handle the positive reult :)
			Debug.Log("Yes Pressed");
			sceneWorld.ClickedBuyLife();
			break;
		case IOSDialogResult.NoCancel:
			// Handle the negative reult :)
			Debug.Log("No Pressed");
			
			break;
		}
	}

	public void Show(string countryName) {
		if (!onScreen) {
			onScreen = true;
			textLevel.text = countryName;
			// Names of 15 or more characters get the smaller 100-point font.
			if (countryName.Length >= 15) {
				textLevel.fontSize = 100;
			} else {
				textLevel.fontSize = 130;
			}
			foreach (Star star in stars) {
				star.Init(false);
			}
			// Every star is cleared first, then only a country the player owns lights its first n
			// stars. For example, 2 stars lights stars 0 and 1.
			foreach (CountryInfo countryInfo in PlayerProfile.getInstance().GetMyCountries()) {
				if (countryInfo.name.Equals(countryName)) {
					for (int i = 0; i < stars.Count; i++) {
						stars[i].Init (i < countryInfo.stars);
					}
					break;
				}
			}
			transform.DOLocalMoveY(posY, ANIMATION_TIME_SHOW).SetEase (easeShow);
		}
	}
}
