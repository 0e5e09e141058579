/*
 * Drives the world map, training, store, pie chart and level window with its lottery through the
 * Play harness. Every test starts from World, which seeds the PlayerProfile singleton, skips the
 * intro and opens the map. Tests then click, choose countries and answer popups with Do, and
 * assert on the Screen text dump and on the PlayerProfile and GameManager singletons read straight
 * after each action. Count tallies literal occurrences of a string in a dump.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The world map (jobs 10 to 14) and the level window with its lottery (jobs 15 and 16).</summary>
	public class WorldTests
	{
		/// <summary>
		/// World(n) owns the first n of these names, so World(5) already includes Spain while
		/// World(0) and World(1) leave it unowned.
		/// </summary>
		static readonly string[] Names = { "France", "Germany", "Spain", "Italy", "Poland", "Austria", "Belgium", "Denmark", "Norway", "Sweden" };

		// A profile owning the first `countries` names (France with 3 stars, the others 1), then the world map.
		static Play World(int countries, int coins = 0)
		{
			Play game = new Play();
			// Progress and coins are written to the profile before the intro is skipped and the
			// map opened. With countries 0 the loop does nothing and only the coin award runs.
			for (int i = 0; i < countries; i++)
				PlayerProfile.getInstance().CompleteLevel(Names[i], i == 0 ? 3 : 1);
			PlayerProfile.getInstance().AwardCoins(coins);
			game.Do("click PageIntro.ClickedSkip");
			game.Do("click PageMainMenu.ClickedPlay");
			// The one-second wait lets the change to SceneWorld finish before it is asserted.
			game.Do("wait 1");
			Assert.Equal("SceneWorld", game.Scene);
			return game;
		}

		static int Count(string screen, string text)
		{
			// Regex.Escape makes the text match literally, so brackets or a leading newline count
			// as themselves, and the matches found do not overlap.
			return Regex.Matches(screen, Regex.Escape(text)).Count;
		}

		[Fact]
		public void GlobeIsColouredByProgressAndTheRatePopupComesOnTheTenthCountry()
		{
			Play game = World(10);
			string screen = game.Screen();
			Assert.Contains("country France: green-yellow", screen);
			Assert.Contains("country Sweden: yellow", screen);
			// Counting the newline-prefixed prefix counts whole country lines: ten here, one for
			// each name in Names.
			Assert.Equal(10, Count(screen, "\ncountry "));
			Assert.Contains("popup Enjoy", screen);

			// Answering no stores RatePopupDisabled as 1 in PlayerPrefs, so after the relaunch
			// with Start the map opens without any popup.
			game.Do("answer no");
			Assert.Equal(1, PlayerPrefs.GetInt("RatePopupDisabled"));
			game.Start();
			game.Do("click PageMainMenu.ClickedPlay");
			game.Do("wait 1");
			Assert.DoesNotContain("popup", game.Screen());
		}

		[Fact]
		public void ChoosingACountryTurnsItRedAndTheLevelWindowShowsItsStars()
		{
			Play game = World(2);
			// Level before any country is chosen: disabled, and nothing opens.
			Assert.Contains("button [Level] (disabled)", game.Screen());
			game.Do("click SceneWorld.ClickedLevel");
			game.Do("wait 1");
			Assert.DoesNotContain("textLevel", game.Screen());

			game.Do("country France");
			game.Do("country Germany");
			string screen = game.Screen();
			Assert.Contains("country France: green-yellow", screen);
			Assert.Contains("country Germany: red", screen);
			Assert.Contains("text  textTarget: Germany", screen);
			Assert.Contains("button [Level]  click", screen);

			game.Do("click SceneWorld.ClickedLevel");
			game.Do("wait 1");
			screen = game.Screen();
			Assert.Contains("text  textLevel: Germany", screen);
			// Germany was completed with 1 star, and exactly one star line reads earned.
			Assert.Equal(1, Count(screen, ": earned"));
			Assert.DoesNotContain("button [Back]", screen);
		}

		[Fact]
		public void BackReturnsToTheMainMenuAndCountryNamesToggle()
		{
			Play game = World(0);
			game.Do("click SceneWorld.ClickedCountryNames");
			Assert.Contains("globe shows the country names", game.Screen());
			game.Do("click SceneWorld.ClickedCountryNames");
			Assert.DoesNotContain("globe shows the country names", game.Screen());
			game.Do("click SceneWorld.ClickedBack");
			Assert.Equal("SceneMainMenu", game.Scene);
		}

		[Fact]
		public void TrainingAndThePieChartWaitForTheFirstCountryAndTheLotteryForTheFifth()
		{
			Play game = World(0);
			string screen = game.Screen();
			Assert.DoesNotContain("[Training]", screen);
			Assert.DoesNotContain("[Pie Chart]", screen);
			game.Do("country Spain");
			game.Do("click SceneWorld.ClickedLevel");
			game.Do("wait 1");
			screen = game.Screen();
			Assert.Contains("button [Play]", screen);
			Assert.DoesNotContain("[Spin]", screen);
			// With no country owned, Play shows but Spin does not, and all three slot lines read
			// locked.
			Assert.Equal(3, Count(screen, ": locked"));
		}

		[Fact]
		public void TrainingUpgradesForCoinsAndShortOfCoinsOffersTheStore()
		{
			Play game = World(1, 150);
			game.Do("click SceneWorld.ClickedTraining");
			game.Do("wait 1");
			string screen = game.Screen();
			Assert.Contains("text  Wall: Level 1", screen);
			// Worked costs: 150 coins minus the 100 wall price leaves 50, and the next wall price
			// rises to 200. The cannon then costs more than 50, so the popup appears and the
			// cannon stays at level 0.
			Assert.Contains("text  Wall price: 100", screen);

			game.Do("click TrainingWindow.ClickedUpgradeWall");
			screen = game.Screen();
			Assert.Contains("text  Wall: Level 2", screen);
			Assert.Contains("text  Wall HP: 55", screen);
			Assert.Contains("text  Wall price: 200", screen);
			Assert.Equal(50, PlayerProfile.getInstance().getCoins());

			game.Do("click TrainingWindow.ClickedUpgradeCannon");
			Assert.Contains("popup Oops: You don't have enough coins! [Get Coins/Ok]", game.Screen());
			Assert.Equal(0, PlayerProfile.getInstance().GetUpgradeLevel(Upgrade.CANNON));
			// Yes to Get Coins opens the store, with a reward text of 1000, and closes the
			// training window.
			game.Do("answer yes");
			game.Do("wait 1");
			screen = game.Screen();
			Assert.Contains("text  textReward1: 1000", screen);
			Assert.DoesNotContain("Upgrade Wall", screen);
		}

		[Fact]
		public void BuyingALifeClosesTheOpenWindowAndThePieChartShowsTheShare()
		{
			Play game = World(5, 100);
			// One life is removed first, so that buying one for 100 coins brings lives back to 5
			// and coins to 0.
			PlayerProfile.getInstance().DecrementLife();
			game.Do("click SceneWorld.ClickedTraining");
			game.Do("wait 1");
			game.Do("click SceneWorld.ClickedBuyLife");
			game.Do("wait 1");
			string screen = game.Screen();
			Assert.Contains("text  textMessage: One life for 100 coins", screen);
			Assert.DoesNotContain("Upgrade Wall", screen);
			game.Do("click BuyLifeWindow.ClickedBuy");
			Assert.Equal(5, PlayerProfile.getInstance().getLives());
			Assert.Equal(0, PlayerProfile.getInstance().getCoins());

			// The grey image click closes the open window. A second click later closes the pie
			// chart and leaves its button on the map.
			game.Do("click ImageGrey.Clicked");
			game.Do("wait 1");
			game.Do("click SceneWorld.ClickedPieChart");
			game.Do("wait 1");
			screen = game.Screen();
			Assert.Contains("text  Home: 2%", screen);
			Assert.Contains("text  Enemy: 98%", screen);
			game.Do("click ImageGrey.Clicked");
			Assert.Contains("button [Pie Chart]", game.Screen());
		}

		[Fact]
		public void PlayShowsTheLoadingPanelAndStartsTheCampaignBattleForTheCountry()
		{
			Play game = World(1);
			game.Do("country Spain");
			game.Do("click SceneWorld.ClickedLevel");
			game.Do("wait 1");
			game.Do("click LevelWindow.ClickedPlay");
			Assert.Contains("text  Text: Loading...", game.Screen());
			// The battle scene is another part's: only its loading is asserted here.
			Host.Execute("wait 1");
			Assert.Equal("SceneGame", game.Scene);
			Assert.Equal("Spain", GameManager.getInstance().GetCurrentCountry());
			Assert.Equal(GameMode.CAMPAIGN, GameManager.getInstance().getMode());
			Assert.Equal(0, GameManager.getInstance().getDifficulty());
		}

		[Fact]
		public void LotterySlotsUnlockForCoinsAndSpinDealsDifferentUpgradesForTheBattle()
		{
			Play game = World(5, 300);
			game.Do("country Spain");
			game.Do("click SceneWorld.ClickedLevel");
			game.Do("wait 1");
			Assert.Contains("button [Spin]", game.Screen());
			// 300 coins pay for two slots and leave 50, so those two cost 250 together. The third
			// shows a price of 500 and is refused.
			game.Do("click ButtonLottery[0].BuyBoost");
			game.Do("click ButtonLottery[1].BuyBoost");
			Assert.Equal(50, PlayerProfile.getInstance().getCoins());
			Assert.Contains("text  Price: 500", game.Screen());
			game.Do("click ButtonLottery[2].BuyBoost");
			Assert.Contains("popup Oops: You don't have enough coins!", game.Screen());
			game.Do("answer no");
			Assert.Equal(2, PlayerProfile.getInstance().getBoosts());

			// WALL is added before the spin. Afterwards the list holds exactly two entries, and
			// they differ from each other.
			GameManager.getInstance().AddAbilityUpgrade(AbilityUpgrade.WALL);
			game.Do("click LevelWindow.ClickedSpin");
			// A spin costs one life (5 to 4) and uses up both boosts. Play stays hidden until the
			// five-second wait ends.
			Assert.Equal(4, PlayerProfile.getInstance().getLives());
			Assert.Equal(0, PlayerProfile.getInstance().getBoosts());
			Assert.DoesNotContain("button [Play]", game.Screen());
			game.Do("wait 5");
			string screen = game.Screen();
			Assert.Contains("button [Play]", screen);
			Assert.Contains("text  Slot 3: locked", screen);
			var upgrades = GameManager.getInstance().getAbilityUpgrades();
			Assert.Equal(2, upgrades.Distinct().Count());
			Assert.Equal(2, upgrades.Count);

			game.Do("click LevelWindow.ClickedPlay");
			Host.Execute("wait 1");
			Assert.Equal("SceneGame", game.Scene);
			// Difficulty is 1 after the boosted spin, against 0 in the unboosted play test.
			Assert.Equal(1, GameManager.getInstance().getDifficulty());
			Assert.Equal(2, GameManager.getInstance().getAbilityUpgrades().Count);
		}

		[Fact]
		public void SpinWithoutLivesOffersToBuyOne()
		{
			Play game = World(5);
			// Decrementing INITIAL_LIVES times leaves no lives, so Spin raises the out-of-lives
			// popup instead of spinning.
			for (int i = 0; i < PlayerProfile.INITIAL_LIVES; i++)
				PlayerProfile.getInstance().DecrementLife();
			game.Do("country Spain");
			game.Do("click SceneWorld.ClickedLevel");
			game.Do("wait 1");
			game.Do("click LevelWindow.ClickedSpin");
			Assert.Contains("popup Oops: You're out of lives! [Get Lives/Wait]", game.Screen());
			// Yes replaces the level window with the buy-life window.
			game.Do("answer yes");
			game.Do("wait 1");
			string screen = game.Screen();
			Assert.Contains("text  textMessage: One life for 100 coins", screen);
			Assert.DoesNotContain("[Spin]", screen);
		}
	}
}
