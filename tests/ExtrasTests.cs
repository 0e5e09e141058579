/*
 * Tests campaign extras through Play: the tutorial, special-enemy tips, trucks and their
 * abilities, clouds, paratroopers, and queued tips. Battle gives a profile a number of won
 * countries plus full upgrades. Again then restarts on that profile, seeds the random generator,
 * adds any lottery upgrades and starts the Spain campaign directly through GameManager. WaitFor
 * and Tips move time forward in half-second steps while reading the screen, with Tips also tapping
 * each tip away. The other helpers turn positions into press, drag and release commands.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ExtrasTests
	{
		/// <summary>A campaign battle for Spain on a profile that owns the given number of countries (difficulty = countries / 5).</summary>
		static Play Battle(int countries, int seed = 1, params AbilityUpgrade[] lottery)
		{
			Play game = new Play();
			PlayerProfile profile = PlayerProfile.getInstance();
			// The names are made up; only how many countries are won matters.
			for (int i = 0; i < countries; i++)
				profile.CompleteLevel("Country " + i, 1);
			// A base that holds long enough to see what comes.
			profile.AwardCoins(63000);
			// Twenty rounds of three upgrades, paid from the 63000 coins above.
			for (int i = 0; i < 20; i++)
				foreach (Upgrade upgrade in new[] { Upgrade.WALL, Upgrade.SOLDIER, Upgrade.CANNON })
					profile.Upgrade(upgrade);
			return Again(game, seed, lottery);
		}

		/// <summary>Restarts the program on the same profile and starts the battle, as the level window's Play does.</summary>
		static Play Again(Play game, int seed = 1, params AbilityUpgrade[] lottery)
		{
			game.Start();
			// The seed is set after the restart, as the Play constructor also does, so the
			// battle's random draws follow the seed. The truck tests rely on this: seed 1 drops
			// Electricity and seed 4 drops MinusOne.
			UnityEngine.Random.InitState(seed);
			game.Do("wait 1");
			// The lottery upgrades are added before StartGame so the battle starts with them.
			foreach (AbilityUpgrade upgrade in lottery)
				GameManager.getInstance().AddAbilityUpgrade(upgrade);
			GameManager.getInstance().SetCurrentCountry("Spain");
			GameManager.getInstance().StartGame(GameMode.CAMPAIGN);
			game.Do("wait 1");
			return game;
		}

		/// <summary>Waits (up to a limit) until the screen matches the pattern.</summary>
		static Match WaitFor(Play game, string pattern, float seconds = 60)
		{
			// Polls at most seconds / 0.5 times, so 60 s gives 120 polls. The screen is checked
			// before each wait, so a match already shown returns without moving time.
			for (float waited = 0; waited < seconds; waited += 0.5f)
			{
				Match match = Regex.Match(game.Screen(), pattern);
				if (match.Success)
					return match;
				game.Do("wait 0.5");
			}
			// Throws to fail the test when the limit passes.
			throw new Exception("never shown: " + pattern);
		}

		static string Point(string verb, Vector3 p)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", verb, p.x, p.y);
		}

		/// <summary>Swipes the chain that the tutorial finger shows, once it has shown all of its n soldiers.</summary>
		static void SwipeWhereTheFingerShows(Play game, int n)
		{
			// For n = 3 the pattern demands two " > " separators, so it waits until the finger
			// lists all three stops; the captured stops are sent as coordinates unchanged.
			string[] stops = WaitFor(game, "text  finger: swipe (.*(?: > .*){" + (n - 1) + "})").Groups[1].Value.Split(" > ");
			for (int i = 0; i < stops.Length; i++)
				game.Do((i == 0 ? "press " : "drag ") + stops[i]);
			game.Do("release");
		}

		/// <summary>Taps the dialog away once it has come in.</summary>
		static void Dismiss(Play game)
		{
			// The half-second wait lets the dialog come in before the tap.
			game.Do("wait 0.5");
			game.Do("click DialogBox.Hide");
		}

		[Fact]
		public void TheFirstBattleTeachesThreeSwipesWithDialogAndFinger()
		{
			Play game = Play.AtMenu();
			foreach (string command in new[] { "click PageMainMenu.ClickedPlay", "wait 1", "country Spain", "wait 1", "click SceneWorld.ClickedLevel", "wait 1", "click LevelWindow.ClickedPlay" })
				game.Do(command);
			WaitFor(game, "textMessage: Here they come!");
			string screen = game.Screen();
			Assert.DoesNotContain("[Pause]", screen);
			Assert.DoesNotContain("[Info]", screen);
			Dismiss(game);
			Assert.Contains("textMessage: Swipe and connect enemies wearing the same flag.", game.Screen());
			Dismiss(game);
			SwipeWhereTheFingerShows(game, 3);

			WaitFor(game, "textMessage: Great! Try another one.");
			Dismiss(game);
			SwipeWhereTheFingerShows(game, 3);
			WaitFor(game, "textMessage: Connect 4 or more");
			Dismiss(game);
			// Six stops for the "Connect 4 or more" lesson.
			SwipeWhereTheFingerShows(game, 6);
			WaitFor(game, "textMessage: That's it!");
			// The three swipes kill at least 3 + 3 + 6 = 12.
			Assert.True(GameManager.getInstance().getKillCount() >= 12);
		}

		/// <summary>
		/// Special kinds as named in the screen's "touch" lines.
		/// </summary>
		static readonly string[] Specials = { "Soldier BOMBER", "Soldier TWO_GUN", "Soldier ARMORED", "Soldier MISSILE", "Soldier NEUTRAL", "Soldier PARATROOPER" };

		/// <summary>The tips shown within the time, each with the screen it came on, and tapped away; touched gathers what was touchable.</summary>
		static List<string[]> Tips(Play game, float seconds, HashSet<string> touched = null)
		{
			List<string[]> tips = new List<string[]>();
			for (float waited = 0; waited < seconds; waited += 0.5f)
			{
				string screen = game.Do("wait 0.5") + game.Screen();
				if (touched != null)
					touched.UnionWith(Regex.Matches(screen, "touch (.+?) at ").Select(m => m.Groups[1].Value));
				Match tip = Regex.Match(screen, "textMessage: (.*)");
				if (tip.Success)
				{
					// Each entry keeps the screen the tip came on, so a test can see what was
					// touchable at that moment.
					tips.Add(new[] { tip.Groups[1].Value, screen });
					Dismiss(game);
				}
			}
			return tips;
		}

		[Fact]
		public void SpecialEnemiesComeWithTheirTipsOnce()
		{
			Play game = Battle(60, 5);
			List<string[]> tips = Tips(game, 40);
			Dictionary<string, string> kinds = new Dictionary<string, string> { { "Suicide bombers", "BOMBER" }, { "protects the soldiers", "TWO_GUN" },
				{ "Armored soldiers", "ARMORED" }, { "missiles over your defenses", "MISSILE" }, { "Neutral soldiers", "NEUTRAL" }, { "Paratroopers", "PARATROOPER" } };
			// One tip per kind: six in all, none repeated.
			Assert.Equal(kinds.Count, tips.Count);
			foreach (KeyValuePair<string, string> kind in kinds)
				Assert.Contains("touch Soldier " + kind.Value + " at", tips.Single(t => t[0].Contains(kind.Key))[1]);

			Again(game);
			// After a restart on the same profile no tip comes again, since HasSeen remembers
			// them.
			Assert.Empty(Tips(game, 20));
		}

		/// <summary>Waits for a truck and taps it.</summary>
		static void TapTruck(Play game)
		{
			// Captures the two coordinate tokens that follow "touch Truck at".
			Match truck = WaitFor(game, "touch Truck at (\\S+ \\S+)");
			game.Do("press " + truck.Groups[1].Value);
			game.Do("release");
			// Gives the ability time to drop and its tip to show.
			game.Do("wait 1.5");
		}

		[Fact]
		public void ATappedTruckDropsAnAbilityIntoThePanelForItsTime()
		{
			Play game = Battle(2);
			TapTruck(game);
			string screen = game.Screen();
			Assert.Contains("text  ability: Electricity", screen);
			Assert.Contains("text  textMessage: Electrocute all that cross your barb wire.", screen);
			Assert.Contains("button [Ability 1]  click PanelAbility.ClickedButtonAbility 0", screen);
			// Only the first panel slot holds an ability.
			Assert.Contains("button [Ability 2] (disabled)", screen);

			Dismiss(game);
			game.Do("click PanelAbility.ClickedButtonAbility 0");
			screen = game.Screen();
			Assert.Contains("button [Ability 1] (disabled)", screen);
			Assert.Contains("text  Fence: electrified", screen);
			// After ten seconds the effect has ended and the ability is back among those
			// available.
			game.Do("wait 10");
			screen = game.Screen();
			Assert.DoesNotContain("Fence: electrified", screen);
			Assert.DoesNotContain("ability: Electricity", screen);
			Assert.Contains(Ability.ELECTRIC_FENCE, Play.Find<PanelAbility>().getAbilitiesAvailable());
			Assert.True(PlayerProfile.getInstance().HasSeen(Ability.ELECTRIC_FENCE.ToString()));
		}

		[Fact]
		public void AnAbilityUsedAcrossAPauseCanDropAgain()
		{
			Play game = Battle(2);
			TapTruck(game);
			Dismiss(game);
			game.Do("click PanelAbility.ClickedButtonAbility 0");
			game.Do("click SceneController.ClickedPause");
			// Tapping the grey background closes the pause, so the following ten seconds run in
			// play.
			game.Do("click ImageGrey.Clicked");
			game.Do("wait 10");
			Assert.Contains(Ability.ELECTRIC_FENCE, Play.Find<PanelAbility>().getAbilitiesAvailable());
			Assert.Empty(Play.Find<PanelAbility>().getAbilities());
		}

		[Fact]
		public void AnElectrifiedFenceKillsAnArmoredSoldierToo()
		{
			Play game = Battle(60, 5);
			SoldierEnemy armored = null;
			// Each round moves half a second. The first armored soldier found is kept by ??, and
			// the fence is switched on for 120 whenever it is off. The loop ends when that soldier
			// is battling.
			for (float waited = 0; armored == null || !armored.IsBattling(); waited += 0.5f)
			{
				// Fails once 120 s pass without an armored soldier battling.
				Assert.True(waited < 120);
				Tips(game, 0.5f);
				armored = armored ?? UnityEngine.Object.FindObjectsOfType<SoldierEnemy>().FirstOrDefault(s => s.getType() == EnemyType.ARMORED);
				if (armored != null && !Play.Find<Fence>().isElectricityOn())
					Play.Find<HomeController>().EnableElectricFence(120);
			}
			Assert.True(armored.IsKilled());
		}

		[Fact]
		public void NoTruckComesBeforeTheSecondCountry()
		{
			HashSet<string> touched = new HashSet<string>();
			// With one country, walls are touchable but no truck comes within 40 s.
			Tips(Battle(1), 40, touched);
			Assert.Contains("Wall", touched);
			Assert.DoesNotContain("Truck", touched);
		}

		[Fact]
		public void MinusOneLetsAChainOfTwoCount()
		{
			Play game = Battle(2, 4);
			TapTruck(game);
			Assert.Contains("text  ability: MinusOne", game.Screen());
			Dismiss(game);
			game.Do("click PanelAbility.ClickedButtonAbility 0");
			SoldierEnemy[] field = UnityEngine.Object.FindObjectsOfType<SoldierEnemy>().Where(s => s.getType() == EnemyType.SOLDIER && !s.IsBattling()
				&& s.transform.position.y > 0.2f && s.transform.position.y < 1.1f).ToArray();
			// Takes the first ordered pair of same-flag soldiers less than 0.2 units apart.
			SoldierEnemy[] pair = field.SelectMany(a => field.Where(b => b != a && b.getNationality() == a.getNationality()
				&& Vector3.Distance(a.transform.position, b.transform.position) < 0.2f).Select(b => new[] { a, b })).First();
			game.Do(Point("press", pair[0].transform.position));
			game.Do(Point("drag", pair[1].transform.position));
			game.Do("release");
			game.Do("wait 1");
			// Both soldiers of the two-chain die.
			Assert.Equal(2, GameManager.getInstance().getKillCount());
		}

		[Fact]
		public void CloudsDriftOverTheFieldFromDifficultyOne()
		{
			Play game = Battle(5);
			// Reads a cloud's x within 16 s, then checks one second later that it changed.
			string clouds = WaitFor(game, "text  cloud: at (\\S+) ", 16).Groups[1].Value;
			game.Do("wait 1");
			Assert.NotEqual(clouds, Regex.Match(game.Screen(), "text  cloud: at (\\S+) ").Groups[1].Value);
		}

		[Fact]
		public void NoCloudsBelowDifficultyOneOrWithTheNoCloudsUpgrade()
		{
			Play game = Battle(4);
			game.Do("wait 20");
			Assert.DoesNotContain("cloud", game.Screen());
			// Five countries reach difficulty 1 under countries / 5, but the CLOUD_REMOVE upgrade
			// still keeps clouds away.
			game = Battle(5, 1, AbilityUpgrade.CLOUD_REMOVE);
			game.Do("wait 20");
			Assert.DoesNotContain("cloud", game.Screen());
		}

		[Fact]
		public void SpecialKindsUnlockByDifficulty()
		{
			HashSet<string> touched = new HashSet<string>();
			Tips(Battle(20), 40, touched);
			// At 20 countries exactly these three special kinds appear, compared in sorted order.
			Assert.Equal(new[] { "Soldier BOMBER", "Soldier NEUTRAL", "Soldier TWO_GUN" }, touched.Intersect(Specials).OrderBy(k => k));
			touched.Clear();
			// Four countries bring neither special kinds nor their tips in 30 s.
			Assert.Empty(Tips(Battle(4), 30, touched));
			Assert.Empty(touched.Intersect(Specials));
		}

		[Fact]
		public void ATappedParatrooperLosesItsParachuteAndFalls()
		{
			Play game = Battle(40);
			for (float waited = 0; !game.Screen().Contains("touch Soldier PARATROOPER"); waited += 0.5f)
			{
				Assert.True(waited < 60);
				Tips(game, 0.5f);
			}
			SoldierEnemy falling = UnityEngine.Object.FindObjectsOfType<SoldierEnemy>().Single(s => s.getType() == EnemyType.PARATROOPER);
			// Presses 0.08 units above the soldier's position rather than on it.
			game.Do(Point("press", falling.transform.position + new Vector3(0, 0.08f, 0)));
			game.Do("release");
			// Right after the tap the paratrooper is no longer touchable.
			Assert.DoesNotContain("PARATROOPER", game.Screen());
			game.Do("wait 1");
			Assert.True(falling.IsKilled());
		}

		[Fact]
		public void ATipThatComesWhileTheDialogIsUpOrLeavingIsShownNext()
		{
			Play game = Battle(2);
			SceneController scene = Play.Find<SceneController>();
			scene.PauseAndShowTip("First tip.");
			game.Do("wait 0.5");
			// Sent while the first tip is up, this tip waits and shows once the first is hidden.
			scene.PauseAndShowTip("A tip while the first is up.");
			Assert.Contains("textMessage: First tip.", game.Screen());
			game.Do("click DialogBox.Hide");
			Assert.Contains("textMessage: A tip while the first is up.", game.Screen());
			game.Do("click DialogBox.Hide");
			// Sent right after a hide, while the dialog is leaving, this tip must still show.
			scene.PauseAndShowTip("Second tip.");
			game.Do("wait 0.5");
			Assert.Contains("textMessage: Second tip.", game.Screen());
			Dismiss(game);
			// The clock must move within 1.5 s, showing the last dismissal resumed play.
			string timer = Regex.Match(game.Screen(), "textTimer: .*").Value;
			game.Do("wait 1.5");
			Assert.NotEqual(timer, Regex.Match(game.Screen(), "textTimer: .*").Value);
		}
	}
}
