using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>
		/// The battle: SceneController with its windows, SoldierController, HomeController and their prefabs. The field
		/// is in world units (columns at x -0.46..0.46, rows spawning from y 1.1 up, the defence line at y 0, the base
		/// below it); the windows and buttons are on the canvas.
		/// </summary>
		public static void BuildGame()
		{
			Wiring w = new Wiring();

			// The scene's one object of each script that others point at, created first so that Fill reuses them.
			ImageGrey grey = w.Add<ImageGrey>("ImageGrey", w.canvas);
			grey.gameObject.SetActive(false);
			TutorialFinger finger = w.Add<TutorialFinger>("TutorialFinger", null);
			w.Label("finger", finger.sprite.transform, string.Empty).gameObject.AddComponent<FingerLabel>();
			finger.sprite.gameObject.SetActive(false);
			SceneController scene = w.Create<SceneController>("SceneController", null);
			SoldierController soldiers = w.Create<SoldierController>("SoldierController", null);
			HomeController home = w.Create<HomeController>("Base", null, 0, -0.3f);
			// The canvas is one world unit wide, so the panel's pixels sit where PanelAbility sends the drops (y -0.85).
			PanelAbility panel = w.Create<PanelAbility>("PanelAbility", w.canvas, 0, -0.85f * Wiring.CanvasWidth);

			BuildEnemies(w, soldiers);
			BuildHome(w, home);
			BuildAbilityPanel(w, panel);
			BuildWindows(w, scene, soldiers.soldierPrefab);

			// The field behind the soldiers: one background of each kind (SceneController keeps one) and the home.
			scene.backgrounds = Wiring.Child("Backgrounds", null, 0, 0.3f);
			scene.backgrounds.transform.position = new Vector3(0, 0.3f, 5);
			foreach (string name in new[] { "Snowland", "Desert", "Grass", "Dryland", "Brick", "Water", "Beach" })
				Wiring.Child(name, scene.backgrounds.transform).AddComponent<SpriteRenderer>();
			scene.spriteHome = Wiring.Child("Home", null, 0, -0.6f).AddComponent<tk2dSprite>();

			scene.buttonPause = w.Button("Pause", w.top, "SceneController.ClickedPause", -420, -100);
			scene.buttonInfo = w.Button("Info", w.top, "SceneController.ClickedInfo", 420, -100);
			scene.textTimer = w.Label("textTimer", w.top, string.Empty, 0, -100);
			scene.textIntro = w.Label("textIntro", w.canvas, string.Empty, 0, 300);
			scene.panelLoading = w.Add<PanelLoading>("PanelLoading", w.canvas);
			w.Fill(scene);
			scene.cloudPrefab.gameObject.AddComponent<SpriteRenderer>();
			w.Label("cloud", scene.cloudPrefab.transform, string.Empty).gameObject.AddComponent<PositionLabel>();
		}

		/// <summary>SoldierController and every prefab it instantiates, with the colliders their scripts rely on.</summary>
		static void BuildEnemies(Wiring w, SoldierController soldiers)
		{
			w.Fill(soldiers);

			SoldierEnemy soldier = soldiers.soldierPrefab;
			Collide(soldier, SoldierEnemy.WIDTH, SoldierEnemy.HEIGHT, true);
			soldier.gameObject.AddComponent<SoldierLabel>();
			soldier.animator.clips = new[] { Clip("forward"), Clip("armored"), Clip("bomber"), Clip("twoGun"), Clip("missle") };
			soldier.spriteFace.SetSprite("forward 1");
			soldier.spriteFlag.transform.localPosition = new Vector3(0.05f, -0.05f, -0.01f);
			soldier.spriteParachute.transform.localPosition = new Vector3(0, 0.1f, 0);
			soldier.spriteParachute.SetSprite("Parachute 1");
			soldier.spriteParachute.gameObject.SetActive(false);
			soldier.tip.transform.localPosition = new Vector3(0, -0.09f, 0);
			soldier.tipMissile.transform.localPosition = new Vector3(0.04f, -0.09f, 0);
			Last(soldier.particleDeath, 0.6f);
			Last(soldier.particleExplode, 1f);
			Last(soldier.particleBlood, 0.6f);
			Last(soldier.particlePunch, 0.5f);
			Last(soldier.bulletMissilePrefab.particleExplode, 0.5f);

			// Effects that hit from the start (a few switch off after a moment) and those that switch on when they go off.
			Collide(soldiers.shurikenPrefab, 0.1f, 0.1f, true);
			Collide(soldiers.fistPrefab, 0.15f, 0.15f, true);
			Collide(soldiers.planePrefab, 0.2f, 0.1f, true);
			Collide(soldiers.machineGunAttackPrefab, 0.1f, 0.1f, true);
			Collide(soldiers.sniperScopePrefab, 0.1f, 0.1f, true);
			Collide(soldiers.flamePrefab, 0.15f, 0.2f, true);
			Collide(soldiers.jeepPrefab, 0.25f, 0.25f, true);
			Collide(soldiers.nuclearBombPrefab, 0.4f, 0.4f, false);
			Collide(soldiers.airAttackPrefab, 0.2f, 0.2f, false);
			foreach (Component effect in new Component[] { soldiers.shurikenPrefab, soldiers.fistPrefab, soldiers.planePrefab, soldiers.machineGunAttackPrefab,
				soldiers.sniperScopePrefab, soldiers.flamePrefab, soldiers.jeepPrefab, soldiers.nuclearBombPrefab, soldiers.airAttackPrefab })
				effect.name = effect.GetType().Name;
			soldiers.nuclearBombPrefab.sprite.gameObject.AddComponent<Renderer>();
			Last(soldiers.nuclearBombPrefab.particleExplode, 1.5f);
			Last(soldiers.airAttackPrefab.airExplode, 1f);
			Last(soldiers.machineGunAttackPrefab.particleAim, 0.5f);
			Last(soldiers.sniperScopePrefab.particleAim, 0.6f);
			Last(soldiers.flamePrefab.flameEffect, 1f);
		}

		/// <summary>HomeController: the trigger at the defence line, walls, soldiers, cannon, fence, fires and trucks.</summary>
		static void BuildHome(Wiring w, HomeController home)
		{
			// Enemies register when they touch the line (world y 0 to 0.1), behind everything the finger may press.
			BoxCollider line = home.gameObject.AddComponent<BoxCollider>();
			line.center = new Vector3(0, 0.35f, 1);
			line.size = new Vector3(1.3f, 0.1f, 0.1f);
			home.containerWall = Wiring.Child("Walls", home.transform, 0, 0.18f);
			home.containerSkeletons = Wiring.Child("Skeletons", home.transform, 0, 0.3f);
			home.fireContainer = Wiring.Child("Fires", home.transform, 0, 0.3f);
			home.fence = w.Add<Fence>("Fence", home.transform, 0, 0.25f);
			w.Label("Fence", home.fence.spriteElectricity.transform, "electrified");
			home.fence.spriteElectricity.gameObject.SetActive(false);
			home.cannon = w.Add<Cannon>("Cannon", home.transform, 0, -0.2f);
			w.Fill(home);

			Collide(home.wallPrefab, 0.3f, 0.12f, true);
			foreach (Component prefab in new Component[] { home.wallPrefab, home.firePrefab, home.truckPrefab, home.soldierHomePrefab, home.cannon.cannonBallPrefab })
				prefab.name = prefab.GetType().Name;
			home.wallPrefab.spriteBag.SetSprite("Bags");
			home.wallPrefab.spriteBagHard.SetSprite("Bags Hard");
			w.Label("Wall", home.wallPrefab.spriteBagHard.transform, "steel");
			home.wallPrefab.spriteBagHard.gameObject.SetActive(false);
			Collide(home.firePrefab, 0.15f, 0.2f, false);
			Collide(home.cannon.cannonBallPrefab, 0.15f, 0.15f, false);
			Last(home.cannon.cannonBallPrefab.particleExplodeSmall, 0.5f);
			Last(home.cannon.cannonBallPrefab.particleExplodeLarge, 0.5f);
			home.soldierHomePrefab.tip.transform.localPosition = new Vector3(0, 0.09f, 0);
			Last(home.soldierHomePrefab.deathEffect, 1f);
			Last(home.soldierHomePrefab.healEffect, 1f);
			Last(home.soldierHomePrefab.bloodEffect, 0.6f);
			home.spriteSkeleton.SetSprite("Skeleton");

			Truck truck = home.truckPrefab;
			Collide(truck, 0.25f, 0.15f, true);
			truck.sprite.SetSprite("Truck");
			truck.spriteWheelFront.transform.localPosition = new Vector3(-0.06f, -0.05f, 0);
			truck.spriteWheelBack.transform.localPosition = new Vector3(0.06f, -0.05f, 0);
			truck.dialog.transform.localPosition = new Vector3(0, 0.12f, 0);
		}

		/// <summary>The ability panel near the bottom, with its four slots in child order; each starts empty.</summary>
		static void BuildAbilityPanel(Wiring w, PanelAbility panel)
		{
			float[] xs = { -0.44f, -0.3f, 0.3f, 0.44f };
			ButtonAbility[] slots = new ButtonAbility[4];
			for (int i = 0; i < 4; i++)
			{
				Button button = w.Button("Ability " + (i + 1), panel.transform, "PanelAbility.ClickedButtonAbility " + i, xs[i] * Wiring.CanvasWidth, 0);
				button.interactable = false;
				slots[i] = button.gameObject.AddComponent<ButtonAbility>();
				slots[i].button = button;
				w.Fill(slots[i]);
				foreach (Image icon in new[] { slots[i].imageFire, slots[i].imageHeal, slots[i].imageMinusOne, slots[i].imageShuffle,
					slots[i].imageWall, slots[i].imageElectricity, slots[i].imageWallHeal })
				{
					w.Label("ability", icon.transform, icon.name.Substring("image".Length));
					icon.gameObject.SetActive(false);
				}
			}
			panel.buttonAbility1 = slots[0];
			panel.buttonAbility2 = slots[1];
			panel.buttonAbility3 = slots[2];
			panel.buttonAbility4 = slots[3];
			w.Fill(panel);
		}

		/// <summary>The grey mask's windows, the dialog box and their buttons; windows wait above the screen.</summary>
		static void BuildWindows(Wiring w, SceneController scene, SoldierEnemy soldierPrefab)
		{
			DialogBox dialog = w.Create<DialogBox>("DialogBox", w.canvas, 0, -300);
			w.Fill(dialog);
			dialog.imageSoldier.transform.localPosition = new Vector3(-620, 0, 0);
			w.Button("OK", dialog.imageBackground.transform, "DialogBox.Hide", 300, -150);
			scene.dialogBox = dialog;

			LevelCompleteWindow complete = w.Create<LevelCompleteWindow>("LevelCompleteWindow", w.canvas, 0, 1200);
			w.Label("Title", complete.transform, "Level Complete", 0, 500);
			for (int i = 0; i < 3; i++)
			{
				Star star = w.Add<Star>("Star " + (i + 1), complete.transform, (i - 1) * 250, 250);
				w.Label("star", star.imageStar.transform, "*");
				star.imageStar.gameObject.SetActive(false);
			}
			w.Button("Return", complete.transform, "SceneController.ClickedReturnToLevel", 0, -300);
			w.Button("Facebook", complete.transform, "LevelCompleteWindow.ClickedFacebook", -250, -500);
			w.Button("Twitter", complete.transform, "LevelCompleteWindow.ClickedTwitter", 250, -500);
			w.Fill(complete);
			complete.textAward.transform.localPosition = new Vector3(0, 50, 0);
			scene.levelCompleteWindow = complete;

			ChallengeResultWindow result = w.Create<ChallengeResultWindow>("ChallengeResultWindow", w.canvas, 0, 1200);
			w.Label("Title", result.transform, "Game Over", 0, 500);
			result.textTime = w.Label("textTime", result.transform, string.Empty, 0, 250);
			result.textKills = w.Label("textKills", result.transform, string.Empty, 0, 100);
			result.textScore = w.Label("textScore", result.transform, string.Empty, 0, -50);
			w.Button("Return", result.transform, "SceneController.ClickedReturnToLevel", 0, -300);
			w.Button("Facebook", result.transform, "ChallengeResultWindow.ClickedFacebook", -250, -500);
			w.Button("Twitter", result.transform, "ChallengeResultWindow.ClickedTwitter", 250, -500);
			w.Fill(result);
			scene.challengeResultWindow = result;

			GameoverWindow gameover = w.Create<GameoverWindow>("GameoverWindow", w.canvas, 0, 1200);
			w.Label("Title", gameover.transform, "Base Lost", 0, 500);
			gameover.buttonContinue = w.Button("Continue", gameover.transform, "GameoverWindow.ClickedContinue", 0, 200);
			gameover.textContinue = gameover.buttonContinue.GetComponentInChildren<Text>();
			gameover.textCoins = w.Label("textCoins", gameover.transform, string.Empty, 0, 320);
			gameover.buttonWatchAd = w.Button("Watch Ad", gameover.transform, "GameoverWindow.ClickedWatchAd", 0, 0);
			w.Button("Return", gameover.transform, "GameoverWindow.ClickedReturn", 0, -300);
			w.Fill(gameover);
			scene.gameoverWindow = gameover;

			PauseWindow pause = w.Create<PauseWindow>("PauseWindow", w.canvas, 0, 1200);
			w.Label("Title", pause.transform, "Paused", 0, 300);
			pause.buttonPlay = w.Button("Resume", pause.transform, "ImageGrey.Clicked", 0, 100);
			w.Button("Return", pause.transform, "PauseWindow.ClickedReturn", 0, -100);
			QuitWindow quit = w.Create<QuitWindow>("QuitWindow", w.canvas, 0, 1200);
			w.Label("Title", quit.transform, "Quit? This run is lost.", 0, 200);
			quit.buttonYes = w.Button("Yes", quit.transform, "QuitWindow.ClickedYes", -200, 0);
			quit.buttonNo = w.Button("No", quit.transform, "QuitWindow.ClickedNo", 200, 0);
			w.Fill(quit);
			pause.quitWindow = quit;
			w.Fill(pause);
			scene.pauseWindow = pause;

			InfoWindow info = w.Create<InfoWindow>("InfoWindow", w.canvas, 0, 1200);
			info.soldierPrefab = soldierPrefab;
			info.infoSoldier = Info(w, info, "Soldier", 400);
			info.infoBomber = Info(w, info, "Bomber", 200);
			info.infoTwoGun = Info(w, info, "Two-gun", 0);
			info.infoArmored = Info(w, info, "Armored", -200);
			info.infoMissile = Info(w, info, "Missile", -400);
			w.Button("Close", info.transform, "ImageGrey.Clicked", 0, -600);
			w.Fill(info);
			scene.infoWindow = info;
		}

		/// <summary>One enemy kind's panel in the info window: its damage and hit points, named after the kind.</summary>
		static PanelInfo Info(Wiring w, InfoWindow info, string kind, float y)
		{
			PanelInfo panel = Wiring.Child(kind, info.transform, 0, y).AddComponent<PanelInfo>();
			w.Fill(panel);
			panel.textDamage.name = kind + " damage";
			panel.textHP.name = kind + " HP";
			return panel;
		}

		static void Collide(Component c, float width, float height, bool enabled)
		{
			BoxCollider box = c.gameObject.AddComponent<BoxCollider>();
			box.size = new Vector3(width, height, 0.1f);
			box.enabled = enabled;
		}

		static void Last(ParticleSystem particles, float seconds)
		{
			ParticleSystem.MainModule main = particles.main;
			main.duration = seconds;
		}

		static tk2dSpriteAnimationClip Clip(string name)
		{
			return new tk2dSpriteAnimationClip { name = name, fps = 10 };
		}
	}

	/// <summary>
	/// For `screen`: names an enemy soldier after what a person sees on it (its flag, or its kind), so the touchable
	/// sprites read e.g. "Soldier RUSSIAN at 0.09 1.1".
	/// </summary>
	public class SoldierLabel : MonoBehaviour
	{
		void Update()
		{
			SoldierEnemy soldier = GetComponent<SoldierEnemy>();
			EnemyType type = soldier.getType();
			// A touchable soldier that counts as killed is the figure that turned to flee.
			if (soldier.IsKilled())
				name = "Soldier fleeing";
			else
				name = "Soldier " + (type == EnemyType.SOLDIER ? soldier.getNationality().ToString() : type.ToString());
		}
	}

	/// <summary>For `screen`: where the object is, e.g. "cloud: at -0.4 0.62".</summary>
	public class PositionLabel : MonoBehaviour
	{
		void Update()
		{
			Vector3 p = transform.position;
			GetComponent<Text>().text = string.Format(CultureInfo.InvariantCulture, "at {0:0.##} {1:0.##}", p.x, p.y);
		}
	}

	/// <summary>
	/// For `screen`: the points the tutorial finger rests on, in order, i.e. the chain it shows, e.g.
	/// "finger: swipe -0.09 0.8 > 0.09 0.8 > 0.28 0.8".
	/// </summary>
	public class FingerLabel : MonoBehaviour
	{
		readonly List<Vector3> stops = new List<Vector3>();
		Vector3 last;

		void OnEnable()
		{
			stops.Clear();
		}

		void Update()
		{
			Vector3 p = transform.position;
			if (p == last && !stops.Contains(p))
				stops.Add(p);
			last = p;
			GetComponent<Text>().text = stops.Count == 0 ? string.Empty
				: "swipe " + string.Join(" > ", stops.Select(s => string.Format(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##}", s.x, s.y)));
		}
	}
}
