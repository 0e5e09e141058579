/*
 * A single lottery slot that the player unlocks with coins and that can then spin through its
 * child ability icons before settling on an assigned upgrade. Unlock, Enable and Disable only
 * switch which visuals are shown: lock, price, unlock button or question mark. Spin stores the
 * upgrade and its description, picks a tick count and schedules Next. Next reschedules itself with
 * short random delays until the count is reached, then shows the final icon, registers the upgrade
 * with GameManager and raises OnSpinComplete. Clicked reports the stored description to listeners,
 * but not while a spin is running.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class ButtonLottery : MonoBehaviour {

	public delegate void OnSpinCompleteEvent ();
	public event OnSpinCompleteEvent OnSpinComplete;

	public delegate void OnClickEvent (string description);
	public event OnClickEvent OnClick;

	public SceneWorld sceneWorld;
	public Button buttonUnlock;
	public Image imageCoins;
	public Text textCoins;

	public Text textQuestionMark;
	public GameObject containerAbilityUpgrades;

	public Image imageLock;

	public Image imageMultiplier;
	public Image imageFire;
	public Image imageWall;
	public Image imageElectricFence;
	public Image imageHP;
	public Image imageDamage;
	public Image imageCannon;
	public Image imageCloud;
	public Image imageEnemy;

	private int counter;
	private int counterTotal;

	private bool unlocked;
	private bool spinning;
	private AbilityUpgrade abilityUpgrade;

	private string description = string.Empty;

	// Update is called once per frame
	void Update () {
		// The price is boosts times 250 and is refreshed every frame. For example, 2 boosts shows
		// "500". BuyBoost parses this label, so the text shown is exactly what gets charged.
		textCoins.text = (PlayerProfile.getInstance().getBoosts() * 250).ToString();
	}

	public void Unlock() {
		unlocked = true;
		textCoins.gameObject.SetActive(false);
		imageCoins.gameObject.SetActive(false);
		buttonUnlock.gameObject.SetActive(false);
		textQuestionMark.gameObject.SetActive(true);
	}

	public void Enable() {
		imageLock.gameObject.SetActive(false);
		buttonUnlock.gameObject.SetActive(true);
	}

	public void Disable() {
		imageLock.gameObject.SetActive(true);
		buttonUnlock.gameObject.SetActive(false);
	}

	public void BuyBoost() {
		// Purchases are ignored while the game is STARTING, the status LevelWindow sets when a
		// spin begins.
		if (GameManager.getInstance().getStatus() == GameStatus.STARTING) {
			return;
		}
		int cost = int.Parse (textCoins.text);
		// Only when the deduction succeeds is a boost awarded and the slot unlocked. The extra
		// boost raises the price shown for the next slot.
		if(PlayerProfile.getInstance().DeductCoins(cost)) {
			SoundManager.getInstance().PlayPickItem();
			PlayerProfile.getInstance().AwardBoost();
			Unlock();
			Analytics.CustomEvent ("unlockPowerup", new Dictionary<string, object>
			{
				{ "countries", PlayerProfile.getInstance().GetMyCountries().Count },
				{ "boosts", PlayerProfile.getInstance().getBoosts() },
				{ "coins", cost},
			});
		} else {
			// OnDialogClose handles the choice; a YesOk result opens the scene's coin purchase
			// window.
			IOSDialog dialog = IOSDialog.Create ("Oops", "You don't have enough coins!", "Get Coins", "Ok");
			dialog.OnComplete += OnDialogClose;
		}
	}

	void OnDialogClose(IOSDialogResult result)
	{
		switch (result)
		{
		case IOSDialogResult.YesOk:
			// Handle the positive reult :)
			Debug.Log("Yes Pressed");
			sceneWorld.ClickedBuy();
			break;
		case IOSDialogResult.NoCancel:
			// Handle the negative reult :)
			Debug.Log("No Pressed");

			break;
		}
	}

	public void Spin(AbilityUpgrade upgrade) {
		spinning = true;
		abilityUpgrade = upgrade;
		// The description is what Clicked later reports. An upgrade not listed here keeps the
		// previous description.
		switch (abilityUpgrade) {
		case AbilityUpgrade.FIRE:
			description = "Wall of Fire stay active longer.";
			break;
		case AbilityUpgrade.WALL:
			description = "Your walls can endure more punishment.";
			break;
		case AbilityUpgrade.ELECTRIC_FENCE:
			description = "Electric Trench stay active longer.";
			break;
		case AbilityUpgrade.HP:
			description = "Your soldiers can endure more punishment.";
			break;
		case AbilityUpgrade.DAMAGE:
			description = "Your soldiers deal more the damage.";
			break;
		case AbilityUpgrade.CANNON_AREA:
			description = "Your cannon ball explode in a larger area.";
			break;
		case AbilityUpgrade.SLOW_MOVEMENT:
			description = "Your enemies move slower.";
			break;
		case AbilityUpgrade.CLOUD_REMOVE:
			description = "It will be a clear day with no clouds.";
			break;
		}
		// Integer Random.Range excludes the upper bound, so a spin lasts 20 to 29 ticks.
		counterTotal = UnityEngine.Random.Range (20, 30);
		textQuestionMark.gameObject.SetActive (false);
		// The first tick is deferred, so Next always runs after Spin has returned.
		Invoke("Next", 0.1f);
	}

	void Next() {
		SoundManager.getInstance().PlayTick();
		// Passing true also collects inactive images, so every icon, including the last one shown,
		// is hidden before the next is picked.
		Image[] abilities = containerAbilityUpgrades.GetComponentsInChildren<Image>(true);
		foreach (Image image in abilities) {
			image.gameObject.SetActive(false);
		}
		counter++;
		// Each tick before the total shows one random icon and waits 0.08–0.12 s. For example, a
		// total of 25 gives 24 flashes over roughly 2.4 s.
		if (counter < counterTotal) {
			abilities [UnityEngine.Random.Range(0, abilities.Length)].gameObject.SetActive(true);
			Invoke("Next", UnityEngine.Random.Range(0.08f, 0.12f));
		} else {
			// SLOW_MOVEMENT and CLOUD_REMOVE show only their own icon, without the multiplier
			// image.
			switch (abilityUpgrade) {
			case AbilityUpgrade.FIRE:
				imageFire.gameObject.SetActive (true);
				imageMultiplier.gameObject.SetActive (true);
				break;
			case AbilityUpgrade.WALL:
				imageWall.gameObject.SetActive (true);
				imageMultiplier.gameObject.SetActive (true);
				break;
			case AbilityUpgrade.ELECTRIC_FENCE:
				imageElectricFence.gameObject.SetActive (true);
				imageMultiplier.gameObject.SetActive (true);
				break;
			case AbilityUpgrade.HP:
				imageHP.gameObject.SetActive (true);
				imageMultiplier.gameObject.SetActive (true);
				break;
			case AbilityUpgrade.DAMAGE:
				imageDamage.gameObject.SetActive (true);
				imageMultiplier.gameObject.SetActive (true);
				break;
			case AbilityUpgrade.CANNON_AREA:
				imageCannon.gameObject.SetActive (true);
				imageMultiplier.gameObject.SetActive (true);
				break;
			case AbilityUpgrade.SLOW_MOVEMENT:
				imageEnemy.gameObject.SetActive (true);
				break;
			case AbilityUpgrade.CLOUD_REMOVE:
				imageCloud.gameObject.SetActive (true);
				break;
			}
			// The upgrade is registered and listeners are notified before spinning is cleared, so
			// Clicked stays silent until the completion handlers have run.
			GameManager.getInstance().AddAbilityUpgrade (abilityUpgrade);
			if (OnSpinComplete != null) {
				OnSpinComplete ();
			}
			spinning = false;
		}
	}

	public void Clicked() {
		if (!spinning) {
			if (OnClick != null) {
				OnClick (description);
			}
		}
	}

	public bool IsUnlocked() {
		return unlocked;
	}
}
