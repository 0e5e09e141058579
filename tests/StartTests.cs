/*
 * Checks the launch flow through the Play harness: a new game opens on the intro scene, which
 * reaches the main menu either by waiting or by its skip click. Calling Start relaunches the game,
 * and the relaunch goes to the menu with music playing.
 */
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void FirstLaunchPlaysTheIntroAndLaterLaunchesOpenTheMenu()
		{
			Play game = new Play();
			Assert.Equal("SceneIntro", game.Scene);
			Assert.Contains("The world is at war.", game.Do("wait 3.5") + game.Screen());
			Assert.Equal(Platform.IPHONE_5_6, AppManager.PLATFORM);

			game.Start();
			game.Do("wait 1");
			Assert.Equal("SceneMainMenu", game.Scene);
			Assert.True(MusicManager.getInstance().GetComponents<UnityEngine.AudioSource>()[1].isPlaying);
		}

		[Fact]
		public void IntroRunsByItselfToTheMainMenu()
		{
			Play game = new Play();
			// Thirty seconds of waiting still leaves the intro running; the main menu only appears
			// after the second thirty seconds.
			game.Do("wait 30");
			Assert.Equal("SceneIntro", game.Scene);
			game.Do("wait 30");
			Assert.Equal("SceneMainMenu", game.Scene);
			string screen = game.Screen();
			Assert.Contains("text  textCoins: 0", screen);
			Assert.Contains("text  textLife: 5", screen);
			Assert.Contains("text  textTimer: Full", screen);
		}

		[Fact]
		public void SkipGoesStraightToTheMenu()
		{
			Play game = new Play();
			game.Do("click PageIntro.ClickedSkip");
			Assert.Equal("SceneMainMenu", game.Scene);
		}
	}
}
