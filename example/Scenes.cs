/*
 * Builds the boot, intro and main-menu scenes, plus the grey overlay and store windows that the
 * world map reuses. BuildBoot goes to Engine.Boot, while the others are registered by scene name
 * in Host.Start. Each builder creates objects through a Wiring, sets fields, positions and texts
 * by hand, and records the click command of each extra button in Host.ButtonCommands. Host.Click
 * uses that map to refuse commands whose buttons are all disabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// The scene builders: each creates its scene's root scripts, lets Wiring fill their fields, then sets by hand
	/// what the scripts find by themselves (children, colliders, clips) and sensible positions and texts.
	/// </summary>
	public static partial class Scenes
	{
		/// <summary>One persistent object with the managers, and the camera.</summary>
		public static void BuildBoot()
		{
			Wiring w = new Wiring(false);
			GameObject managers = new GameObject("Managers");
			managers.AddComponent<AppManager>();
			managers.AddComponent<GameManager>();
			// MusicManager takes its sources in this order: game, menu, intro.
			foreach (string music in new[] { "musicGame", "musicMenu", "musicIntro" })
				managers.AddComponent<AudioSource>().clip = new AudioClip(music);
			// Added only after all three music sources exist on the same object.
			managers.AddComponent<MusicManager>();
			// SoundManager and its own AudioSource live on a child, separate from the three music
			// sources on Managers.
			GameObject sound = Wiring.Child("Sound", managers.transform);
			sound.AddComponent<AudioSource>();
			w.Fill(sound.AddComponent<SoundManager>());

			GameObject camera = new GameObject("Main Camera");
			camera.AddComponent<Camera>();
			w.Fill(camera.AddComponent<CameraBackground>());
		}

		/// <summary>The grey overlay behind windows; tapping it closes the window.</summary>
		public static ImageGrey GreyOverlay(Wiring w)
		{
			ImageGrey grey = w.Add<ImageGrey>("ImageGrey", w.canvas);
			// The overlay gets a button registered under "ImageGrey.Clicked", then starts hidden.
			Host.ButtonCommands[grey.gameObject.AddComponent<Button>()] = "ImageGrey.Clicked";
			grey.gameObject.SetActive(false);
			return grey;
		}

		/// <summary>The coin store with its four packs, and the buy-life window.</summary>
		public static void StoreWindows(Wiring w)
		{
			BuyWindow buy = w.Add<BuyWindow>("BuyWindow", w.canvas, 0, 1200);
			for (int i = 1; i <= 4; i++)
				w.Button("Pack " + i, buy.transform, "BuyWindow.ClickedBuy" + i, 0, 300 - i * 150);

			BuyLifeWindow buyLife = w.Create<BuyLifeWindow>("BuyLifeWindow", w.canvas, 0, 1200);
			buyLife.buttonBuy = w.Button("Buy", buyLife.transform, "BuyLifeWindow.ClickedBuy", 0, -100);
			buyLife.buttonClose = w.Button("Close", buyLife.transform, "ImageGrey.Clicked", 300, 300);
			w.Fill(buyLife);
			// Set after Fill, since textMessage is not assigned by hand.
			buyLife.textMessage.text = "One life for 100 coins";
		}

		public static void BuildIntro()
		{
			Wiring w = new Wiring();
			PageIntro intro = w.Add<PageIntro>("PageIntro", w.canvas);
			intro.textIntro1.text = "The world is at war.";
			intro.textIntro2.text = "Every nation marches on your home.";
			intro.textEenemy.text = "The enemy";
			intro.textMe.text = "Your army";
			intro.textIntro3.text = "Hold the line. Capture the world.";
			intro.textStart.text = "START";
			// Scaled to zero, so "START" is invisible until something scales it up.
			intro.textStart.transform.localScale = Vector3.zero;
			intro.buttonSkip.GetComponentInChildren<Text>().text = "Skip";
			// Registers the skip button so Host.Click checks its state before "click
			// PageIntro.ClickedSkip".
			Host.ButtonCommands[intro.buttonSkip] = "PageIntro.ClickedSkip";
			foreach (GameObject hidden in new[] { intro.textIntro1.gameObject, intro.textIntro2.gameObject, intro.textIntro3.gameObject,
				intro.textEenemy.gameObject, intro.textMe.gameObject, intro.imageBulletHole1.gameObject, intro.imageBulletHole2.gameObject,
				intro.imageShattered.gameObject, intro.dialogArmor, intro.dialogParatrooper, intro.container })
				hidden.SetActive(false);
			// The enemy kinds wait off-screen and slide to their origin; the home soldiers rise to y 0.
			intro.spriteTwoGun.transform.localPosition = new Vector3(3, 0, 0);
			intro.spriteBomber.transform.localPosition = new Vector3(-3, 0, 0);
			intro.spriteArmor.transform.localPosition = new Vector3(3, 0, 0);
			intro.spriteParatrooper.transform.localPosition = new Vector3(0, 3, 0);
			intro.spriteHome.transform.localPosition = new Vector3(0, -3, 0);
			intro.spriteHomeLeft.transform.localPosition = new Vector3(-0.5f, -3, 0);
			intro.spriteHomeRight.transform.localPosition = new Vector3(0.5f, -3, 0);
			// Adds three planes, each a child of the planes container carrying PlaneIntro.
			for (int i = 0; i < 3; i++)
				Wiring.Child("Plane " + (i + 1), intro.planes.transform).AddComponent<PlaneIntro>();
		}

		public static void BuildMainMenu()
		{
			Wiring w = new Wiring();
			GreyOverlay(w);

			SettingsWindow settings = w.Create<SettingsWindow>("SettingsWindow", w.canvas, 0, 1200);
			// These settings fields hold GameObjects, hence .gameObject on each new button.
			settings.buttonSound = w.Button("Sound", settings.transform, "SettingsWindow.ClickedSound", -200, 200).gameObject;
			settings.buttonMusic = w.Button("Music", settings.transform, "SettingsWindow.ClickedMusic", 200, 200).gameObject;
			settings.buttonRate = w.Button("Rate", settings.transform, "SettingsWindow.ClickedRate", -200, -100).gameObject;
			settings.buttonGameInfo = w.Button("Game Info", settings.transform, "PageMainMenu.ClickedGameInfo", 200, -100).gameObject;
			w.Fill(settings);

			StoreWindows(w);

			// Placed at y 1500, higher than the other windows' 1200.
			GameInfoWindow info = w.Add<GameInfoWindow>("GameInfoWindow", w.canvas, 0, 1500);
			w.Label("Text", info.transform, "Swipe three or more soldiers of the same flag to take them out. Hold the line until the clock runs out.");

			CoinBar coins = w.Add<CoinBar>("CoinBar", w.top, -300, -60);
			coins.gameObject.AddComponent<Button>();
			// GetComponent returns the button added on the line above, which is the one mapped to
			// the buy command.
			Host.ButtonCommands[coins.GetComponent<Button>()] = "PageMainMenu.ClickedBuy";
			LifeBar lives = w.Add<LifeBar>("LifeBar", w.top, 300, -60);
			lives.gameObject.AddComponent<Button>();
			Host.ButtonCommands[lives.GetComponent<Button>()] = "PageMainMenu.ClickedBuyLife";

			PageMainMenu menu = w.Create<PageMainMenu>("PageMainMenu", w.canvas);
			menu.panelButtons = Wiring.Child("Buttons", w.canvas, 0, -300);
			w.Button("Play", menu.panelButtons.transform, "PageMainMenu.ClickedPlay");
			menu.buttonSettings = w.Button("Settings", w.bottom, "PageMainMenu.ClickedSettings", -400, 100).gameObject;
			menu.buttonLeaderboard = w.Button("Leaderboard", w.bottom, "PageMainMenu.ClickedGameCenter", 400, 100).gameObject;
			// The secret code's two tap areas, in the top corners.
			w.Button("Code l", w.top, "PageMainMenu.ClickCode l", -400, -200);
			// The rest after the method name goes as a string argument, so these call ClickCode
			// with "l" and "r".
			w.Button("Code r", w.top, "PageMainMenu.ClickCode r", 400, -200);
			// The menu's canvas field gets the Canvas component from the Wiring's canvas object
			// before Fill.
			menu.canvas = w.canvas.GetComponent<Canvas>();
			w.Fill(menu);
		}
	}
}
