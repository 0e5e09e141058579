/*
 * Checks PlayerProfile on a fresh Play. It covers refused coin deductions and upgrades, lives
 * stopping at zero with a refill clock set by the first loss, a country keeping its best stars,
 * and HasSeen answering false once even across restarts.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ProfileTests
	{
		readonly Play game = new Play();
		readonly PlayerProfile profile = PlayerProfile.getInstance();

		[Fact]
		public void CoinsAndUpgradesAreRefusedWhenShort()
		{
			profile.AwardCoins(150);
			Assert.False(profile.DeductCoins(200));
			Assert.Equal(150, profile.getCoins());

			// The first wall level costs 100, leaving 50, and raises wall HP; the next is refused
			// and charges nothing.
			Assert.True(profile.Upgrade(Upgrade.WALL));
			Assert.Equal(1, profile.GetUpgradeLevel(Upgrade.WALL));
			Assert.Equal(50, profile.getCoins());
			Assert.True(profile.getWallHP() > Wall.HP);
			Assert.False(profile.Upgrade(Upgrade.WALL));
			Assert.Equal(1, profile.GetUpgradeLevel(Upgrade.WALL));
			Assert.Equal(50, profile.getCoins());
		}

		[Fact]
		public void LivesStopAtNoneAndTheRefillClockStartsWithTheFirstLoss()
		{
			// No loss yet, so the stamp is 0.
			Assert.Equal(0, profile.getLifeLostTime());
			for (int i = 0; i < PlayerProfile.INITIAL_LIVES; i++)
				Assert.True(profile.DecrementLife());
			Assert.False(profile.DecrementLife());
			Assert.Equal(0, profile.getLives());
			long started = profile.getLifeLostTime();
			// The stamp is taken at the first loss, within 5 s of now.
			Assert.InRange(Util.CurrentTime() - started, 0, 5);

			// The clock belongs to the first loss; later losses do not move it.
			PlayerPrefs.SetString("LifeLostTime", (started - 100).ToString());
			// Another loss after a refill must leave the moved-back stamp as it is.
			profile.AwardLife();
			Assert.True(profile.DecrementLife());
			Assert.Equal(started - 100, profile.getLifeLostTime());
		}

		[Fact]
		public void ACountryKeepsItsBestStars()
		{
			profile.CompleteLevel("France", 2);
			profile.CompleteLevel("France", 1);
			profile.CompleteLevel("Czech Republic", 3);
			// France is kept once, with 2 stars despite the later 1, and rises to 3 only when
			// beaten.
			Assert.Equal(2, profile.GetMyCountries().Count);
			Assert.Equal(2, profile.GetMyCountries().Find(c => c.name == "France").stars);
			profile.CompleteLevel("France", 3);
			Assert.Equal(3, profile.GetMyCountries().Find(c => c.name == "France").stars);
		}

		[Fact]
		public void HasSeenAnswersFalseOnlyOnceAlsoAcrossRestarts()
		{
			Assert.False(profile.HasSeen("BOMBER"));
			Assert.True(profile.HasSeen("BOMBER"));
			// The seen marks survive a restart.
			game.Start();
			Assert.True(PlayerProfile.getInstance().HasSeen("BOMBER"));
			Assert.False(PlayerProfile.getInstance().HasSeen("ARMORED"));
		}
	}
}
