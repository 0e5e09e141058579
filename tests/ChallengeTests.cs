/*
 * Runs the challenge mode end to end through Play's text commands. Challenge gives the profile
 * coins and cannon upgrades, then enters the mode by tapping the main menu's code buttons. Fight
 * advances play half a second per call, swiping one chain when it can, and Timer reads the clock
 * out of a screen dump. The tests check the rising clock, the level intros and special enemy
 * kinds, and the result window's time, kills and score. They also cover the quit confirmation
 * raised from the pause window and the share texts for a won country and a challenge score.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ChallengeTests
	{
		/// <summary>A challenge started by tapping the main menu's secret code, by a player who raised the cannon cannonLevel times.</summary>
		static Play Challenge(int cannonLevel = 0)
		{
			Play game = Play.AtMenu();
			// Awards 100 × (1 + 2 + … + cannonLevel) coins, which the loop below spends;
			// cannonLevel 5 gives 100 × 5 × 6 / 2 = 1500, and 0 gives none.
			PlayerProfile.getInstance().AwardCoins(100 * cannonLevel * (cannonLevel + 1) / 2);
			for (int i = 0; i < cannonLevel; i++)
				PlayerProfile.getInstance().Upgrade(Upgrade.CANNON);
			// The mode starts only on the sixth tap of this l,l,r,r,l,r sequence, as
			// TheSecretCodeStartsAChallenge checks.
			foreach (string tap in new[] { "l", "l", "r", "r", "l", "r" })
				game.Do("click PageMainMenu.ClickCode " + tap);
			game.Do("wait 1");
			return game;
		}

		/// <summary>Half a second of play as a person would: tap a tip away, else swipe three touching soldiers of one flag.</summary>
		static string Fight(Play game, bool swipe = true)
		{
			// The screen is read before acting and returned at the end, so callers see the state
			// each half second started from.
			string screen = game.Screen();
			if (screen.Contains("button [OK]"))
				game.Do("click DialogBox.Hide");
			else if (swipe)
			{
				// Candidates are plain soldiers that are alive, not battling, with an enabled
				// collider and inside the y band 0.2 to 1.1.
				List<SoldierEnemy> field = Object.FindObjectsOfType<SoldierEnemy>().Where(s => s.getType() == EnemyType.SOLDIER && !s.IsKilled()
					&& !s.IsBattling() && s.GetComponent<BoxCollider>().enabled && s.transform.position.y > 0.2f && s.transform.position.y < 1.1f).ToList();
				foreach (SoldierEnemy first in field)
				{
					List<SoldierEnemy> chain = new List<SoldierEnemy> { first };
					SoldierEnemy next;
					// Builds a chain greedily: it keeps adding the first unused soldier of the
					// first one's nationality lying within 0.27 units of the chain's last member.
					// When no chain of three forms, the next starting soldier is tried.
					while (chain.Count < 3 && (next = field.FirstOrDefault(s => !chain.Contains(s) && s.getNationality() == first.getNationality()
						&& (s.transform.position - chain[chain.Count - 1].transform.position).magnitude < 0.27f)) != null)
						chain.Add(next);
					if (chain.Count < 3)
						continue;
					for (int i = 0; i < 3; i++)
						game.Do(string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", i == 0 ? "press" : "drag", chain[i].transform.position.x, chain[i].transform.position.y));
					game.Do("release");
					// At most one swipe is made per call.
					break;
				}
			}
			game.Do("wait 0.5");
			return screen;
		}

		static string Timer(string screen)
		{
			// When the screen has no textTimer line, this returns an empty string, because a
			// failed match's group value is empty.
			return Regex.Match(screen, "textTimer: (.*)").Groups[1].Value;
		}

		[Fact]
		public void TheChallengeCountsUpRisesTwoLevelsAMinuteAndScoresTimePlusKills()
		{
			Play game = Challenge(5);
			// Counting Challenge's own wait, two seconds have passed, so a clock that counts up
			// reads 0:02.
			string screen = game.Do("wait 1") + game.Screen();
			Assert.Contains("text  textTimer: 0:02", screen);
			Assert.Contains("text  textIntro: Level 1", screen);
			Assert.DoesNotContain("button [Info]", screen);

			string seen = string.Empty;
			// Fights for at most 240 half-second rounds (120 s) until the Level 3 intro appears.
			// seen collects every screen so the enemy kinds met on the way can be checked.
			for (int i = 0; i < 240 && !screen.Contains("textIntro: Level 3"); i++)
			{
				Assert.DoesNotContain("Game Over", screen);
				seen += screen = Fight(game);
			}
			// Level 3 arrives between 1:00 and 1:09, two levels after Level 1.
			Assert.StartsWith("1:0", Timer(screen));
			foreach (string kind in new[] { "BOMBER", "TWO_GUN", "ARMORED", "MISSILE", "PARATROOPER" })
				Assert.Contains("touch Soldier " + kind, seen);

			// Left alone, the base falls; the result window comes 2 s later.
			for (int i = 0; i < 240 && Play.Find<HomeController>().cannon.getHP() > 0; i++)
				screen = Fight(game, false);
			screen = game.Do("wait 1") + game.Screen();
			Assert.DoesNotContain("Game Over", screen);
			// Converts m:ss to seconds, so "1:35" becomes 60 + 35 = 95, the form the result window
			// shows.
			string[] clock = Timer(screen).Split(':');
			int time = int.Parse(clock[0]) * 60 + int.Parse(clock[1]);
			int kills = GameManager.getInstance().getKillCount();
			// Four seconds covers the 2 s delay before the result window.
			screen = game.Do("wait 4") + game.Screen();
			Assert.Contains("text  Title: Game Over", screen);
			Assert.Contains("text  textTime: " + time, screen);
			Assert.Contains("text  textKills: " + kills, screen);
			// Score is time plus kills, so 95 s and 40 kills give 135.
			Assert.Contains("text  textScore: " + (time + kills), screen);
		}

		[Fact]
		public void ReturnFromThePausedChallengeAsksFirstAndNoGoesBackToThePause()
		{
			Play game = Challenge();
			game.Do("click SceneController.ClickedPause");
			game.Do("wait 1");
			game.Do("click PauseWindow.ClickedReturn");
			// Return raises a confirmation while still in SceneGame, which replaces the pause
			// window.
			string screen = game.Do("wait 1") + game.Screen();
			Assert.Contains("text  Title: Quit? This run is lost.", screen);
			Assert.DoesNotContain("Paused", screen);
			Assert.Equal("SceneGame", game.Scene);

			game.Do("click QuitWindow.ClickedNo");
			string paused = game.Do("wait 1") + game.Screen();
			Assert.Contains("text  Title: Paused", paused);
			Assert.DoesNotContain("Quit?", paused);
			// Same clock text before and after: the run stayed paused while the question was up.
			Assert.Equal(Timer(screen), Timer(paused));

			game.Do("click PauseWindow.ClickedReturn");
			game.Do("wait 1");
			game.Do("click QuitWindow.ClickedYes");
			Assert.Equal("SceneWorld", game.Scene);
		}

		[Fact]
		public void AWonCountryAndAChallengeScoreAreSharedWithAScreenshot()
		{
			Play game = Play.AtMenu();
			// France is won and the 63000 coins pay for 20 rounds of wall, soldier and cannon
			// upgrades, so the Spain battle can be won.
			PlayerProfile.getInstance().CompleteLevel("France", 1);
			PlayerProfile.getInstance().AwardCoins(63000);
			for (int i = 0; i < 20; i++)
				foreach (Upgrade upgrade in new[] { Upgrade.WALL, Upgrade.SOLDIER, Upgrade.CANNON })
					PlayerProfile.getInstance().Upgrade(upgrade);
			foreach (string command in new[] { "click PageMainMenu.ClickedPlay", "wait 1", "country Spain", "click SceneWorld.ClickedLevel", "wait 1", "click LevelWindow.ClickedPlay", "wait 2" })
				game.Do(command);
			string screen = game.Screen();
			// Up to 400 rounds (200 s) of swiping until the level completes.
			for (int i = 0; i < 400 && !screen.Contains("Level Complete"); i++)
				screen = Fight(game);
			game.Do("click LevelCompleteWindow.ClickedFacebook");
			// Share lines have the form target | text | screenshot size.
			Assert.Contains("seen  share: facebook.katana | ", screen = game.Screen());
			Assert.Contains("| I just took over Spain in ", screen);
			Assert.Contains(" | 1080x1920", screen);

			game = Challenge();
			// Without swiping the base falls; the loop stops once a screen shows textScore. The
			// score is then read from that last screen, the one captured before the Twitter click.
			for (int i = 0; i < 240 && !screen.Contains("textScore: "); i++)
				screen = Fight(game, false);
			game.Do("click ChallengeResultWindow.ClickedTwitter");
			string score = Regex.Match(screen, "textScore: (.*)").Groups[1].Value;
			Assert.Contains("seen  share: twi | ", screen = game.Screen());
			Assert.Contains("| I scored " + score + " in ", screen);
			Assert.Contains(" | 1080x1920", screen);
		}
	}
}
