/*
 * Builds the world-map scene. A globe sits on a plain root object, and SceneWorld, a grey overlay,
 * a hidden loading panel, the top and bottom buttons and the pie chart button and window sit on
 * the canvas. Both pie chart parts are given the same globe. The coin and life bars get added
 * buttons registered in Host.ButtonCommands. The level, training and store windows follow.
 * SceneWorld is filled last, once every window it may point at exists. Windows start at y 1200,
 * above the visible area.
 */
using UnityEngine;
using UnityEngine.UI;
using WPM;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>The world map: the globe, its windows and bars.</summary>
		public static void BuildWorld()
		{
			Wiring w = new Wiring();
			// The globe is not parented to the canvas. It is shared by SceneWorld and both pie
			// chart parts.
			WorldMapGlobe globe = new GameObject("Globe").AddComponent<WorldMapGlobe>();
			SceneWorld world = w.Create<SceneWorld>("SceneWorld", w.canvas);
			world.map = globe;

			GreyOverlay(w);

			// Created and labelled, then hidden until something shows it.
			PanelLoading loading = w.Add<PanelLoading>("PanelLoading", w.canvas);
			w.Label("Text", loading.transform, "Loading...");
			loading.gameObject.SetActive(false);

			world.textTarget = w.Label("textTarget", w.top, "Choose a country", 0, -300);
			world.buttonCountryNames = w.Button("Country Names", w.top, "SceneWorld.ClickedCountryNames", 400, -150);
			world.buttonBack = w.Button("Back", w.bottom, "SceneWorld.ClickedBack", -400, 100);
			world.buttonLevel = w.Button("Level", w.bottom, "SceneWorld.ClickedLevel", 0, 150);
			// Because the button is disabled, Host.Click answers "click SceneWorld.ClickedLevel"
			// with "the button is disabled" until code makes it interactable.
			world.buttonLevel.interactable = false;
			// Training and the pie chart wait hidden until ShowButtons finds a country owned.
			world.buttonTraining = w.Button("Training", w.bottom, "SceneWorld.ClickedTraining", 400, 100);
			world.buttonTraining.gameObject.SetActive(false);
			// The pie chart window grows from the button's height: both lie directly on the canvas.
			world.pieChartButton = w.Button("Pie Chart", w.canvas, "SceneWorld.ClickedPieChart", -400, 760).gameObject.AddComponent<PieChartButton>();
			world.pieChartButton.worldMap = globe;
			// Filled after its globe is set by hand, then hidden with the other pie chart part.
			w.Fill(world.pieChartButton);
			world.pieChartButton.gameObject.SetActive(false);
			world.pieChartWindow = w.Create<PieChartWindow>("PieChartWindow", w.canvas);
			world.pieChartWindow.worldMap = globe;
			world.pieChartWindow.textHome = w.Label("Home", world.pieChartWindow.transform, string.Empty, -200, 0);
			world.pieChartWindow.textEnemy = w.Label("Enemy", world.pieChartWindow.transform, string.Empty, 200, 0);
			w.Fill(world.pieChartWindow);
			world.pieChartWindow.gameObject.SetActive(false);

			// The bars wait above the top edge; they slide in with a window.
			CoinBar coins = w.Add<CoinBar>("CoinBar", w.top, -300, 100);
			// The bar has no button of its own, so one is added and mapped to the store command.
			// Host.Click then checks this button's interactable state.
			Host.ButtonCommands[coins.gameObject.AddComponent<Button>()] = "SceneWorld.ClickedBuy";
			LifeBar lives = w.Add<LifeBar>("LifeBar", w.top, 300, 100);
			Host.ButtonCommands[lives.gameObject.AddComponent<Button>()] = "SceneWorld.ClickedBuyLife";

			BuildLevelWindow(w);
			BuildTrainingWindow(w);

			StoreWindows(w);

			w.Fill(world);
		}

		/// <summary>The chosen country's window: its name, three stars, the lottery slots, Spin and Play.</summary>
		static void BuildLevelWindow(Wiring w)
		{
			LevelWindow level = w.Create<LevelWindow>("LevelWindow", w.canvas, 0, 1200);
			level.textLevel = w.Label("textLevel", level.transform, string.Empty, 0, 600);
			// i runs 1 to 3, so the x offsets (i - 2) * 250 are -250, 0 and 250 at y 400. Each
			// star's image starts hidden.
			for (int i = 1; i <= 3; i++)
			{
				Star star = w.Add<Star>("Star " + i, level.transform, (i - 2) * 250, 400);
				w.Label("Star " + i, star.imageStar.transform, "earned");
				star.imageStar.gameObject.SetActive(false);
			}

			level.panelLottery = w.Create<PanelLottery>("PanelLottery", level.transform, 0, 0);
			for (int i = 0; i < 3; i++)
				BuildLotterySlot(w, level.panelLottery.transform, i);
			w.Fill(level.panelLottery);

			// Spin replaces Play once the lottery is offered (5 countries or more).
			level.buttonSpin = w.Button("Spin", level.transform, "LevelWindow.ClickedSpin", 0, -500);
			level.buttonSpin.gameObject.SetActive(false);
			// Play sits at the same spot as Spin, which starts hidden, so only Play is visible at
			// first.
			level.buttonPlay = w.Button("Play", level.transform, "LevelWindow.ClickedPlay", 0, -500);
			w.Fill(level);
		}

		/// <summary>A lottery slot: locked, then an unlock button with its price, then a question mark that spins through the icons.</summary>
		static void BuildLotterySlot(Wiring w, Transform panel, int index)
		{
			string name = "Slot " + (index + 1);
			// (index - 1) * 300 places the slots at x -300, 0 and 300.
			ButtonLottery slot = w.Create<ButtonLottery>(name, panel, (index - 1) * 300, 0);
			slot.gameObject.AddComponent<Image>();
			// The whole slot is a button whose command selects the slot by index. In Host.Click
			// that index picks among the active ButtonLottery objects found.
			Host.ButtonCommands[slot.gameObject.AddComponent<Button>()] = "ButtonLottery[" + index + "].Clicked";

			slot.buttonUnlock = w.Button("Unlock", slot.transform, "ButtonLottery[" + index + "].BuyBoost", 0, -150);
			slot.textCoins = w.Label("Price", slot.buttonUnlock.transform, string.Empty, 0, -60);
			slot.imageCoins = Wiring.Child("imageCoins", slot.buttonUnlock.transform, -60, -60).AddComponent<Image>();
			// The unlock button and the question mark start hidden, and so do all nine icons
			// below.
			slot.buttonUnlock.gameObject.SetActive(false);
			slot.textQuestionMark = w.Label(name, slot.transform, "?");
			slot.textQuestionMark.gameObject.SetActive(false);

			// The icons, labelled as a person would read them.
			slot.containerAbilityUpgrades = Wiring.Child("containerAbilityUpgrades", slot.transform);
			Transform icons = slot.containerAbilityUpgrades.transform;
			slot.imageMultiplier = Icon(w, icons, name, "x2");
			slot.imageFire = Icon(w, icons, name, "Wall of Fire");
			slot.imageWall = Icon(w, icons, name, "Walls");
			slot.imageElectricFence = Icon(w, icons, name, "Electric Trench");
			slot.imageHP = Icon(w, icons, name, "Soldier HP");
			slot.imageDamage = Icon(w, icons, name, "Soldier Damage");
			slot.imageCannon = Icon(w, icons, name, "Cannon Area");
			slot.imageCloud = Icon(w, icons, name, "No Clouds");
			slot.imageEnemy = Icon(w, icons, name, "Slow Enemies");

			w.Fill(slot);
			// Labelled only after Fill, because imageLock is not set by hand here.
			w.Label(name, slot.imageLock.transform, "locked");
		}

		/// <summary>
		/// Adds a hidden child image named after its text and labels it with the slot's name, so
		/// the screen shows which slot an icon belongs to.
		/// </summary>
		static Image Icon(Wiring w, Transform container, string slotName, string text)
		{
			Image icon = Wiring.Child(text, container).AddComponent<Image>();
			w.Label(slotName, icon.transform, text);
			icon.gameObject.SetActive(false);
			return icon;
		}

		/// <summary>The upgrade window: a row each for the wall, the soldiers and the cannon.</summary>
		static void BuildTrainingWindow(Wiring w)
		{
			// Each row puts a level label at x -350, stats at x -100 and an upgrade button at x
			// 350, with the price label 100 below the button.
			TrainingWindow training = w.Create<TrainingWindow>("TrainingWindow", w.canvas, 0, 1200);
			Transform t = training.transform;
			training.textLevelWall = w.Label("Wall", t, string.Empty, -350, 400);
			training.statsWallHP = Stat(w, "Wall HP", t, -100, 400);
			training.textUpgradeWall = w.Label("Wall price", t, string.Empty, 350, 300);
			w.Button("Upgrade Wall", t, "TrainingWindow.ClickedUpgradeWall", 350, 400);

			training.textLevelSoldier = w.Label("Soldier", t, string.Empty, -350, 0);
			training.statsSoldierHP = Stat(w, "Soldier HP", t, -100, 50);
			training.statsSoldierDamage = Stat(w, "Soldier Damage", t, -100, -50);
			training.textUpgradeSoldier = w.Label("Soldier price", t, string.Empty, 350, -100);
			w.Button("Upgrade Soldier", t, "TrainingWindow.ClickedUpgradeSoldier", 350, 0);

			training.textLevelCannon = w.Label("Cannon", t, string.Empty, -350, -400);
			training.statsCannonHP = Stat(w, "Cannon HP", t, -100, -350);
			training.statsCannonSpeed = Stat(w, "Cannon Speed %", t, -100, -450);
			training.textUpgradeCannon = w.Label("Cannon price", t, string.Empty, 350, -500);
			w.Button("Upgrade Cannon", t, "TrainingWindow.ClickedUpgradeCannon", 350, -400);
			w.Fill(training);
		}

		static StatsIcon Stat(Wiring w, string name, Transform parent, float x, float y)
		{
			// The value label shares the stat's name, and a stat adds no icon image of its own.
			StatsIcon stat = Wiring.Child(name, parent, x, y).AddComponent<StatsIcon>();
			stat.textValue = w.Label(name, stat.transform, string.Empty);
			return stat;
		}
	}
}
