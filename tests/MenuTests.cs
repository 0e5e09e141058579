/*
 * Checks the main menu, each test on a fresh Play started past the intro. It covers settings saved
 * across a restart and the life bar driven through PlayerPrefs time stamps. It also covers buying
 * a life, the coin store with a simulated purchase, the leaderboard, and the secret code that
 * starts a challenge.
 */
using System.Text.RegularExpressions;
using SA.Common.Pattern;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MenuTests
	{
		/// <summary>
		/// xUnit builds a new instance per test, so each test gets its own game and saved profile.
		/// </summary>
		readonly Play game = Play.AtMenu();
		/// <summary>
		/// Read after the game has started, so this is the profile that start loaded.
		/// </summary>
		readonly PlayerProfile profile = PlayerProfile.getInstance();

		[Fact]
		public void PlayOpensTheWorldMap()
		{
			game.Do("click PageMainMenu.ClickedPlay");
			Assert.Equal("SceneWorld", game.Scene);
		}

		[Fact]
		public void SettingsToggleAndSaveSoundAndMusicRateAndOpenGameInfo()
		{
			game.Do("click PageMainMenu.ClickedSettings");
			game.Do("click SettingsWindow.ClickedSound");
			game.Do("click SettingsWindow.ClickedMusic");
			game.Do("click SettingsWindow.ClickedRate");
			string screen = game.Screen();
			Assert.Contains("button [Sound] (dimmed)", screen);
			Assert.Contains("button [Music] (dimmed)", screen);
			// Rate opens the store page; the settings window hides the coin counter.
			Assert.Contains("seen  store page:", screen);
			Assert.DoesNotContain("textCoins", screen);

			// After a restart both volumes are still 0, so the toggles were saved.
			game.Start();
			Assert.Equal(0, SoundManager.getInstance().getSoundVolume());
			Assert.Equal(0, MusicManager.getInstance().getMusicVolume());
			game.Do("click PageMainMenu.ClickedSettings");
			game.Do("click SettingsWindow.ClickedSound");
			// Toggling sound again restores the default volume, checked at the end.
			game.Do("click PageMainMenu.ClickedGameInfo");
			Assert.DoesNotContain("Swipe three", game.Screen());
			game.Do("wait 1");
			Assert.Contains("Swipe three", game.Screen());
			game.Do("click ImageGrey.Clicked");
			game.Do("wait 1");
			screen = game.Screen();
			Assert.DoesNotContain("Swipe three", screen);
			Assert.Contains("text  textCoins: 0", screen);
			Assert.Contains("button [Play]", screen);
			Assert.Equal(SoundManager.VOLUMNE_DEFAULT, SoundManager.getInstance().getSoundVolume());
		}

		[Fact]
		public void LifeBarCountsDownAndRefillsAlsoAfterTimeAway()
		{
			PlayerPrefs.SetInt("Lives", 2);
			// Stamps the first loss 1800 × 2 + 1795 = 5395 s ago. The assertions expect two lives
			// refilled (2 to 4) with 5 s left on the next, so the timer reads 00:04 or 00:05.
			PlayerPrefs.SetString("LifeLostTime", (Util.CurrentTime() - 1800 * 2 - 1795).ToString());
			game.Do("wait 1");
			Assert.Equal(4, profile.getLives());
			Assert.Matches("textTimer: 00:0[45]", game.Screen());
			// The clock is the real one: let ten seconds pass.
			PlayerPrefs.SetString("LifeLostTime", (profile.getLifeLostTime() - 10).ToString());
			game.Do("wait 1");
			Assert.Equal(5, profile.getLives());
			Assert.Contains("textTimer: Full", game.Screen());
			Assert.False(PlayerPrefs.HasKey("LifeLostTime"));
		}

		[Fact]
		public void BuyALifeForCoinsOnlyBelowTheCapAndWithEnoughCoins()
		{
			game.Do("click PageMainMenu.ClickedBuyLife");
			// At full lives the window offers no Buy button.
			Assert.DoesNotContain("button [Buy]", game.Screen());

			profile.DecrementLife();
			// 150 coins: a life costs 100, leaving 50.
			profile.AwardCoins(150);
			game.Do("click PageMainMenu.ClickedBuyLife");
			game.Do("wait 1");
			Assert.Contains("button [Buy]  click", game.Screen());
			game.Do("click BuyLifeWindow.ClickedBuy");
			Assert.Equal(5, profile.getLives());
			Assert.Equal(50, profile.getCoins());
			Assert.True(CameraBackground.getInstance().particleHearts.isPlaying);

			game.Do("click ImageGrey.Clicked");
			game.Do("wait 1");
			profile.DecrementLife();
			game.Do("click PageMainMenu.ClickedBuyLife");
			game.Do("wait 1");
			// With 50 coins Buy is disabled, and clicking it changes neither lives nor coins.
			Assert.Contains("button [Buy] (disabled)", game.Screen());
			game.Do("click BuyLifeWindow.ClickedBuy");
			Assert.Equal(4, profile.getLives());
			Assert.Equal(50, profile.getCoins());
		}

		[Fact]
		public void TheCoinStoreOverTheBuyLifeWindowClosesItFirst()
		{
			profile.DecrementLife();
			game.Do("click PageMainMenu.ClickedBuyLife");
			game.Do("wait 1");
			game.Do("click PageMainMenu.ClickedBuy");
			game.Do("wait 1");
			// One tap on the grey background closes both the coin store and the buy-life window
			// beneath it.
			game.Do("click ImageGrey.Clicked");
			game.Do("wait 1");
			string screen = game.Screen();
			Assert.DoesNotContain("button [Buy]", screen);
			Assert.DoesNotContain("button [Pack 1]", screen);
			game.Do("click PageMainMenu.ClickedBuyLife");
			game.Do("wait 1");
			Assert.Contains("button [Buy]", game.Screen());
		}

		[Fact]
		public void TheCoinStoreFailsUnpaidAndCreditsAPaidPack()
		{
			game.Do("click PageMainMenu.ClickedBuy");
			game.Do("wait 1");
			Assert.Contains("text  textReward4: 15000", game.Screen());
			game.Do("click BuyWindow.ClickedBuy2");
			// An unpaid purchase fails and credits nothing; "answer yes" dismisses the popup.
			Assert.Contains("popup Transaction Failed", game.Screen());
			Assert.Equal(0, profile.getCoins());
			game.Do("answer yes");

			// Simulates a paid answer for pack 2, which credits its reward, logs an analytics
			// event, and shows 2200 coins.
			Singleton<IOSInAppPurchaseManager>.Instance.AnswerPaidForTest(AppManager.PACKAGE_2);
			Assert.True(CameraBackground.getInstance().particleCoins.isPlaying);
			game.Do("wait 1");
			Assert.Equal(AppManager.PACKAGE_2_REWARD, profile.getCoins());
			Assert.Contains(UnityEngine.Analytics.Analytics.events, e => e.Contains(AppManager.PACKAGE_2));
			Assert.Contains("textCoins: 2200", game.Screen());
		}

		[Fact]
		public void LeaderboardButtonShowsTheGooglePlayLeaderboard()
		{
			game.Do("click PageMainMenu.ClickedGameCenter");
			Assert.Contains("seen  leaderboard shown: " + GameManager.LEADERBOARD_CAMPAIGN_GOOGLE, game.Screen());
		}

		[Fact]
		public void TheSecretCodeStartsAChallenge()
		{
			string screen = game.Screen();
			// The code buttons' click targets are read from the screen, not written out.
			string left = Regex.Match(screen, @"button \[Code l\]  click (.*)").Groups[1].Value;
			string right = Regex.Match(screen, @"button \[Code r\]  click (.*)").Groups[1].Value;
			foreach (string tap in new[] { left, left, right, right, left })
				game.Do("click " + tap);
			// Five taps leave the menu in place; only the sixth starts the challenge.
			Assert.Equal("SceneMainMenu", game.Scene);
			game.Do("click " + right);
			Assert.Equal("SceneGame", game.Scene);
			Assert.Equal(GameMode.CHALLENGE, GameManager.getInstance().getMode());
		}
	}
}
