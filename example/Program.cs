using System;

namespace Example
{
	/// <summary>
	/// Starts the game on the engine stand-in and carries out typed commands from standard input, one a line,
	/// until the input ends. Options: --prefs FILE (the saved profile, default game.prefs) and --log FILE (the
	/// player log, default Player.log).
	/// </summary>
	public static class Program
	{
		public static void Main(string[] args)
		{
			string prefs = "game.prefs";
			string log = "Player.log";
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--prefs")
					prefs = args[i + 1];
				else if (args[i] == "--log")
					log = args[i + 1];
			}
			Host.Start(prefs, log);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				string output = Host.Execute(line).Trim('\n');
				if (output.Length > 0)
					Console.WriteLine(output);
			}
		}
	}
}
