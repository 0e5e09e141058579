using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Runs the lottery buttons together and reports when all of them have finished.
/// </summary>
public class PanelLottery : MonoBehaviour {

	public static readonly string POWERUP_TEXT = "Unlock powerups to help defeating this level.";

	public delegate void OnSpinCompleteEvent ();
	public event OnSpinCompleteEvent OnSpinComplete;

	public Text textDescription;

	private List<ButtonLottery> buttonLotteries = new List<ButtonLottery>();

	void Awake () {
		ButtonLottery[] buttons = GetComponentsInChildren<ButtonLottery>();
		foreach (ButtonLottery button in buttons) {
			button.OnClick += (string description) => {
				// Empty descriptions are ignored, so the hint text stays until a button has spun.
				if (description.Length > 0) {
					textDescription.text = description;
				}
			};
			buttonLotteries.Add(button);
		}
	}

	public void Spin() {
		// The shuffle gives each unlocked button a different upgrade. It needs at least as many
		// enum values as unlocked buttons.
		List<AbilityUpgrade> abilityUpgrades = Util.GetEnumsValues<AbilityUpgrade>();
		Util.Shuffle<AbilityUpgrade>(abilityUpgrades);
		int counter = 0;
		foreach (ButtonLottery button in buttonLotteries) {
			if (button.IsUnlocked()) {
				button.Spin(abilityUpgrades[counter]);
				counter++;
			} else {
				button.Disable();
			}
		}
		// With no unlocked buttons the spin completes at once.
		if (counter == 0) {
			if (OnSpinComplete != null) {
				OnSpinComplete();
			}
			return;
		}
		// counter now holds the number of buttons still spinning. The last one to finish raises
		// the event. Each button's first tick is delayed by Invoke, so these handlers are in place
		// before any button completes. Each handler removes itself, so a later spin starts clean.
		foreach (ButtonLottery button in buttonLotteries) {
			if (button.IsUnlocked()) {
				ButtonLottery.OnSpinCompleteEvent handler = null;
				handler = () =>
				{
					button.OnSpinComplete -= handler;
					counter--;
					if (counter == 0) {
						SoundManager.getInstance().PlayPickItem();
						if (OnSpinComplete != null) {
							OnSpinComplete();
						}
					}
				};
				button.OnSpinComplete += handler;
			}
		}
	}

	public void Enable() {
		for (int i = 0; i < buttonLotteries.Count; i++) {
			buttonLotteries[i].Enable();
			// The first getBoosts() buttons, in child order, are unlocked.
			if (i < PlayerProfile.getInstance().getBoosts()) {
				buttonLotteries[i].Unlock();
			} 
		}
		textDescription.text = POWERUP_TEXT;
	}
}
