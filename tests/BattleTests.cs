/*
 * Plays campaign battles for Spain end to end through the Play host, checking both its screen text
 * and live game objects. Battle builds each fight in a fixed order: profile set-up, Start, random
 * seed, lottery upgrades, then StartGame. The tests then advance time with "wait" commands, so the
 * timings in their assertions are sums of those waits. Chain and Extend pick real touching
 * soldiers of one flag from the field, and Swipe turns them into press, drag and release commands.
 * State is read through the getInstance singletons and Play.Find, and FellCannon forces a loss at
 * once when a test needs the battle to end.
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
	public class BattleTests
	{
		/// <summary>A campaign battle for Spain, started as the level window does, on a profile that owns France.</summary>
		static Play Battle(Action<PlayerProfile> setUp = null, int seed = 1, params AbilityUpgrade[] lottery)
		{
			// The order matters. The seed is set only after Start and before the first wait, so it
			// does not cover anything Start draws. The lottery upgrades are added before
			// SetCurrentCountry and StartGame are called.
			Play game = new Play();
			PlayerProfile.getInstance().CompleteLevel("France", 1);
			if (setUp != null)
				setUp(PlayerProfile.getInstance());
			game.Start();
			UnityEngine.Random.InitState(seed);
			game.Do("wait 1");
			foreach (AbilityUpgrade upgrade in lottery)
				GameManager.getInstance().AddAbilityUpgrade(upgrade);
			GameManager.getInstance().SetCurrentCountry("Spain");
			GameManager.getInstance().StartGame(GameMode.CAMPAIGN);
			game.Do("wait 1");
			return game;
		}

		/// <summary>A one-country player gets two hints 5 s in; they pause the battle until tapped away.</summary>
		static void DismissHints(Play game)
		{
			// Battle already waited 1 s after StartGame, so this 4.5 s wait puts the battle at 5.5
			// s, just past the hints. Each click closes one of the two hints.
			game.Do("wait 4.5");
			game.Do("click DialogBox.Hide");
			game.Do("click DialogBox.Hide");
		}

		/// <summary>Waits (up to a limit) until the screen shows the text.</summary>
		static string WaitFor(Play game, string text, float seconds = 90)
		{
			// This checks the screen before the first wait, so text that is already shown returns
			// at once. With seconds 5 it checks ten times, at 0 to 4.5 s, then makes one last
			// unchecked wait and throws. The default of 90 s outlasts the 1:20 clock.
			for (float waited = 0; waited < seconds; waited += 0.5f)
			{
				string screen = game.Screen();
				if (screen.Contains(text))
					return screen;
				game.Do("wait 0.5");
			}
			throw new Exception("never shown: " + text);
		}

		/// <summary>n touching soldiers of one flag on the field, as a person would pick them.</summary>
		static List<SoldierEnemy> Chain(int n)
		{
			// Only plain soldiers that are not battling, have an enabled collider, and lie with y
			// strictly between 0.2 and 1.1 are candidates. Each one is tried in turn as the head
			// of a chain.
			List<SoldierEnemy> field = UnityEngine.Object.FindObjectsOfType<SoldierEnemy>().Where(s => s.getType() == EnemyType.SOLDIER
				&& !s.IsBattling() && s.GetComponent<BoxCollider>().enabled && s.transform.position.y > 0.2f && s.transform.position.y < 1.1f).ToList();
			foreach (SoldierEnemy first in field)
			{
				List<SoldierEnemy> chain = new List<SoldierEnemy> { first };
				if (Extend(chain, field, n))
					return chain;
			}
			throw new Exception("no chain of " + n);
		}

		static bool Extend(List<SoldierEnemy> chain, List<SoldierEnemy> field, int n)
		{
			// Extend is a depth-first search with backtracking. A neighbour must share the first
			// soldier's nationality and lie within 0.2 of the last one added on both x and y, so
			// diagonal steps count. For example, with n = 3, if A and B are linked but nothing
			// touches B, B is removed and A's next neighbour is tried.
			if (chain.Count == n)
				return true;
			Vector3 last = chain[chain.Count - 1].transform.position;
			foreach (SoldierEnemy next in field.Where(s => !chain.Contains(s) && s.getNationality() == chain[0].getNationality()
				&& Mathf.Abs(s.transform.position.x - last.x) < 0.2f && Mathf.Abs(s.transform.position.y - last.y) < 0.2f))
			{
				chain.Add(next);
				if (Extend(chain, field, n))
					return true;
				chain.RemoveAt(chain.Count - 1);
			}
			return false;
		}

		/// <summary>press on the first soldier, drag over the others, release.</summary>
		static void Swipe(Play game, List<SoldierEnemy> chain)
		{
			for (int i = 0; i < chain.Count; i++)
			{
				Vector3 p = chain[i].transform.position;
				// Coordinates are formatted with the invariant culture so they always use a dot as
				// the decimal mark, giving, for example, "press 0.5 0.8" and then "drag 0.6 0.9".
				game.Do(string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", i == 0 ? "press" : "drag", p.x, p.y));
			}
			game.Do("release");
		}

		static int Kills
		{
			get { return GameManager.getInstance().getKillCount(); }
		}

		/// <summary>The next loss at once: the cannon takes its hit points as damage.</summary>
		static void FellCannon()
		{
			Cannon cannon = Play.Find<HomeController>().cannon;
			cannon.TakeDamage(cannon.getHP());
		}

		[Fact]
		public void TheClockCountsDownAndTheFinalMinuteIsRed()
		{
			Play game = Battle();
			// Do's output is joined to Screen so the expected text may appear in either one. The
			// clock reads 1:20 one second after StartGame.
			Assert.Contains("text  textTimer: 1:20", game.Screen());
			Assert.Contains("text  textTimer: 1:19", game.Do("wait 1") + game.Screen());
			DismissHints(game);
			string screen = WaitFor(game, "text  textIntro: Final Minute");
			// WaitFor polls every half second, so the banner can be caught just after the minute
			// turns, which is why 1:00 and 0:5x are both accepted.
			Assert.Matches("textTimer: (1:00|0:5)", screen);
			Assert.Equal(Color.red, Play.Find<SceneController>().textTimer.color);
		}

		[Fact]
		public void ASwipedChainOfThreeIsKilledAndAChainOfTwoIsDropped()
		{
			Play game = Battle();
			DismissHints(game);
			List<SoldierEnemy> three = Chain(3);
			Swipe(game, three);
			game.Do("wait 1");
			Assert.All(three, s => Assert.True(s.IsKilled()));
			Assert.Equal(3, Kills);

			// A chain of two neither kills nor leaves its soldiers selected, so the count stays at
			// the three kills from the first swipe.
			List<SoldierEnemy> two = Chain(2);
			Swipe(game, two);
			game.Do("wait 1");
			Assert.All(two, s => Assert.False(s.IsKilled() || s.IsSelected()));
			Assert.Equal(3, Kills);
		}

		[Fact]
		public void AChainOfFourSetsOffItsNationsAttack()
		{
			Play game = Battle(seed: 3);
			DismissHints(game);
			Swipe(game, Chain(4));
			game.Do("wait 3");
			// Four kills come from the swiped chain itself, so any kill beyond four comes from the
			// attack.
			Assert.True(Kills > 4, "the attack killed " + (Kills - 4) + " more");
			Assert.Equal(1, Play.Find<SoldierController>().longMatchCount);
		}

		[Fact]
		public void EnemiesAtTheLineAreFoughtByTheBaseAndShootBack()
		{
			Play game = Battle();
			DismissHints(game);
			game.Do("wait 25");
			Assert.True(Kills > 0);
			// No swipes were made, so a matchCount of 0 shows that the kills came from the base's
			// own fighting.
			Assert.Equal(0, Play.Find<SoldierController>().matchCount);
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<Wall>(), w => w.getHP() < PlayerProfile.getInstance().getWallHP());

			SoldierHome soldier = UnityEngine.Object.FindObjectsOfType<SoldierHome>().First(s => !s.IsKilled());
			soldier.TakeDamage(soldier.getHP());
			Assert.True(soldier.IsDying());
		}

		/// <summary>How far the army comes down in a second.</summary>
		static float Descent(Play game)
		{
			// This returns 0 while the battle is frozen. It is positive while the army advances.
			float start = Play.Find<SoldierController>().transform.position.y;
			game.Do("wait 1");
			return start - Play.Find<SoldierController>().transform.position.y;
		}

		[Fact]
		public void UpgradeLevelsAndLotteryUpgradesStrengthenTheBase()
		{
			// The plain battle gives the baseline speed. One level of each upgrade raises the
			// cannon from 100 to 110, walls from 50 to 55, and soldiers from 25 to 28 HP (compare
			// the next-but-one test). The WALL and HP lottery doubles wall and soldier values, and
			// SLOW_MOVEMENT brings descent to 0.75 of the baseline, checked to three decimals.
			float plain = Descent(Battle());
			Play game = Battle(profile =>
			{
				profile.AwardCoins(300);
				profile.Upgrade(Upgrade.WALL);
				profile.Upgrade(Upgrade.SOLDIER);
				profile.Upgrade(Upgrade.CANNON);
			}, 1, AbilityUpgrade.WALL, AbilityUpgrade.HP, AbilityUpgrade.DAMAGE, AbilityUpgrade.SLOW_MOVEMENT);
			Assert.Equal(0.75f, Descent(game) / plain, 3);
			Assert.Equal(110, Play.Find<HomeController>().cannon.getHP());
			Assert.All(UnityEngine.Object.FindObjectsOfType<Wall>(), w => Assert.Equal(2 * 55, w.getHP()));
			Assert.All(UnityEngine.Object.FindObjectsOfType<SoldierHome>(), s => Assert.Equal(2 * 28, s.getHP()));
			Assert.All(UnityEngine.Object.FindObjectsOfType<SoldierHome>(), s => Assert.Equal(2 * 6, s.getDamage()));
		}

		[Fact]
		public void WaitingOutTheClockWinsAndCapturesTheCountry()
		{
			// The coin assertion below needs set-up to leave no coins. Whatever remains after the
			// upgrades plus the star award must equal stars × 5.
			Play game = Battle(profile =>
			{
				profile.AwardCoins(63000);
				for (int i = 0; i < 20; i++)
					foreach (Upgrade upgrade in new[] { Upgrade.WALL, Upgrade.SOLDIER, Upgrade.CANNON })
						profile.Upgrade(upgrade);
			});
			DismissHints(game);
			Swipe(game, Chain(3));
			Swipe(game, Chain(2));
			WaitFor(game, "text  textIntro: Awesome!");
			Assert.DoesNotContain("Level Complete", game.Screen());
			game.Do("wait 8");
			Assert.Contains("text  Title: Level Complete", game.Screen());
			// The stars pop in one after another, each adding its coins to the award shown.
			game.Do("wait 3");
			string screen = game.Screen();
			int stars = screen.Split('\n').Count(line => line.StartsWith("text  star:"));
			Assert.InRange(stars, 1, 3);
			Assert.Contains("text  textAward: +" + stars * 5, screen);
			Assert.Equal(stars * 5, PlayerProfile.getInstance().getCoins());
			Assert.Equal(stars, PlayerProfile.getInstance().GetMyCountries().Single(c => c.name == "Spain").stars);

			game.Do("click SceneController.ClickedReturnToLevel");
			game.Do("wait 1");
			Assert.Equal("SceneWorld", game.Scene);
			// Three stars colour Spain green-yellow on the world map; one or two stars colour it
			// yellow.
			Assert.Contains("country Spain: " + (stars == 3 ? "green-yellow" : "yellow"), game.Screen());
		}

		[Fact]
		public void ALostBaseCanContinueWithAnAdThenOnlyForCoins()
		{
			// With the WALL and HP lottery and no upgrade levels, the first loss offers a free
			// continue by ad. Afterwards the walls ignore damage at 2 s but take it at 3.5 s,
			// which bounds the immunity between those times. The second loss costs 100 and offers
			// no ad.
			Play game = Battle(null, 1, AbilityUpgrade.WALL, AbilityUpgrade.HP);
			DismissHints(game);
			string screen = WaitFor(game, "text  Title: Base Lost");
			Assert.Contains("text  textCoins: 0", screen);
			Assert.Contains("button [Continue]  click", screen);

			game.Do("click GameoverWindow.ClickedWatchAd");
			game.Do("wait 0.5");
			screen = game.Screen();
			Assert.DoesNotContain("Base Lost", screen);
			Assert.Contains("touch Jeep at", screen);
			Assert.Equal(100, Play.Find<HomeController>().cannon.getHP());
			// The reinforced base is back at its doubled hit points, and the walls take no hits for three seconds.
			Assert.All(UnityEngine.Object.FindObjectsOfType<SoldierHome>(), s => Assert.Equal(2 * 25, s.getHP()));
			Wall wall = Play.Find<Wall>();
			Assert.Equal(2 * 50, wall.getHP());
			game.Do("wait 2");
			wall.TakeDamage(5);
			Assert.Equal(2 * 50, wall.getHP());
			game.Do("wait 1.5");
			wall.TakeDamage(5);
			Assert.True(wall.getHP() < 2 * 50);

			FellCannon();
			screen = WaitFor(game, "text  Title: Base Lost", 5);
			Assert.Contains("text  textCoins: 100", screen);
			Assert.Contains("button [Continue] (disabled)", screen);
			Assert.DoesNotContain("Watch Ad", screen);
			Assert.Equal("the button is disabled", game.Do("click GameoverWindow.ClickedContinue"));

			game.Do("click GameoverWindow.ClickedReturn");
			Assert.Equal("SceneWorld", game.Scene);
		}

		[Fact]
		public void ContinuesCostMoreEachTimeAndRunOut()
		{
			Play game = Battle(setUp: profile => profile.AwardCoins(1000));
			DismissHints(game);
			// The continues cost 0, 100, 250 and 500, which adds up to 850. Starting from 1000
			// coins, 150 are left. A fifth loss shows "No More".
			foreach (int price in new[] { 0, 100, 250, 500 })
			{
				FellCannon();
				WaitFor(game, "text  Title: Base Lost", 5);
				Assert.Contains("text  textCoins: " + price, game.Do("wait 1") + game.Screen());
				game.Do("click GameoverWindow.ClickedContinue");
				game.Do("wait 1");
			}
			Assert.Equal(150, PlayerProfile.getInstance().getCoins());
			FellCannon();
			Assert.Contains("button [No More] (disabled)", WaitFor(game, "text  Title: Base Lost", 5));
		}

		static string Timer(string screen)
		{
			// The dot does not match a newline, so this takes the rest of the timer line. When
			// there is no timer, the result is empty, and two empty results compare equal.
			return Regex.Match(screen, "textTimer: .*").Value;
		}

		[Fact]
		public void PauseStopsTheBattleAndInfoShowsTheEnemyStats()
		{
			Play game = Battle();
			game.Do("click SceneController.ClickedPause");
			string paused = game.Do("wait 0.5") + game.Screen();
			Assert.Contains("text  Title: Paused", paused);
			Assert.Equal(0, Descent(game));
			Assert.Equal(Timer(paused), Timer(game.Do("wait 1") + game.Screen()));

			game.Do("click ImageGrey.Clicked");
			game.Do("wait 0.5");
			Assert.True(Descent(game) > 0);
			Assert.NotEqual(Timer(paused), Timer(game.Screen()));

			// The info window also freezes the battle. Closing it, then pausing and choosing
			// return, leads to the main menu, whereas the game-over return leads to SceneWorld.
			game.Do("click SceneController.ClickedInfo");
			game.Do("wait 0.5");
			string info = game.Screen();
			foreach (string stat in new[] { "Soldier damage: 5", "Soldier HP: 5", "Bomber damage: 50", "Armored HP: 25", "Missile damage: 20" })
				Assert.Contains("text  " + stat, info);
			Assert.Equal(0, Descent(game));

			game.Do("click ImageGrey.Clicked");
			game.Do("click SceneController.ClickedPause");
			game.Do("click PauseWindow.ClickedReturn");
			Assert.Equal("SceneMainMenu", game.Scene);
		}

		[Fact]
		public void AchievementsAreCheckedWhenTheBattleEnds()
		{
			Play game = Battle(seed: 3);
			DismissHints(game);
			Swipe(game, Chain(4));
			game.Do("wait 3");
			// Achievements appear only once the battle ends, here by felling the cannon. One long
			// chain earns the long-match achievement but not the one for ten matches.
			Assert.DoesNotContain("achievement", game.Screen());
			FellCannon();
			game.Do("wait 1");
			string screen = game.Screen();
			Assert.Contains("seen  achievement: " + AchievementManager.ACHIEVEMENT_LONG_MATCH_1_GOOGLE, screen);
			Assert.DoesNotContain(AchievementManager.ACHIEVEMENT_MATCH_10_GOOGLE, screen);
		}
	}
}
