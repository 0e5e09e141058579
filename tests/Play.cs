using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Starts the game through the example's own boot and scene builders, as a fresh process with its own saved
	/// profile, and drives it with the same commands a person types.
	/// </summary>
	public class Play
	{
		public readonly string prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");

		public Play(int seed = 1)
		{
			Start();
			UnityEngine.Random.InitState(seed);
		}

		/// <summary>Starts (or restarts) the program on the same saved profile.</summary>
		public void Start()
		{
			Host.Start(prefs, null);
		}

		/// <summary>A fresh game, past the intro, on the main menu.</summary>
		public static Play AtMenu(int seed = 1)
		{
			Play game = new Play(seed);
			game.Do("click PageIntro.ClickedSkip");
			game.Do("wait 1");
			return game;
		}

		public string Do(string command)
		{
			string output = Host.Execute(command);
			Assert.DoesNotContain("error:", output);
			return output;
		}

		public string Screen()
		{
			return Do("screen");
		}

		public string Scene
		{
			get { return Engine.SceneName; }
		}

		public static T Find<T>() where T : UnityEngine.Object
		{
			return UnityEngine.Object.FindObjectOfType<T>();
		}
	}
}
