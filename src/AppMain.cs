/*
 * Opens the game-over screen from the command-line arguments and the two flags saved in
 * /Documents. It then runs one event, update and render pass per loop until input ends.
 */
using System;
using System.IO;
using System.Text;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.HighLevel.GameEngine2D;

namespace HermitCrabInSpace {
	public class AppMain
	{
		// Starts the game-over screen: win or lose, the sector number, and "endless" for endless mode.
		public static void Main (string[] args)
		{
			Director.Initialize ();
			bool muteGame = File.Exists ("/Documents/muteData.dat") && Encoding.Unicode.GetString (File.ReadAllBytes ("/Documents/muteData.dat")) == "mute";
			bool endlessUnlocked = File.Exists ("/Documents/endlessUnlockData.dat");
			// A missing sector argument, or one that is not a whole number, throws.
			Director.Instance.RunWithScene (new GameOverScene (args[0] == "win", int.Parse (args[1]), args.Length > 2 && args[2] == "endless", endlessUnlocked, muteGame));
			while (true) {
				SystemEvents.CheckEvents ();
				Director.Instance.Update ();
				Director.Instance.Render ();
			}
		}
	}
}
