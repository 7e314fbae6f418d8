using System;
using System.IO;
using System.Text;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Xunit;

// The stand-in's director, input and /Documents are shared by every test.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace HermitCrabInSpace {
	public class GameOverSceneTests
	{
		/// <summary>
		/// A release at the point the scene takes as its audio icon.
		/// </summary>
		const string tapIcon = "up -0.44 0.4";

		// Runs the screen with nothing saved, one frame a line as AppMain does; returns what the screen and speaker printed.
		static string play (bool win, int sectorNum, bool usingEndless, bool endlessUnlocked, bool muteGame, params string[] frames)
		{
			Director.Initialize ();
			File.Delete ("/Documents/muteData.dat");
			File.Delete ("/Documents/endlessUnlockData.dat");
			StringWriter output = new StringWriter ();
			Console.SetOut (output);
			// Standard input holds exactly the frames the loop below reads. One read too many
			// would reach the end of input and exit the process.
			Console.SetIn (new StringReader (string.Join ("\n", frames) + "\n"));
			Director.Instance.RunWithScene (new GameOverScene (win, sectorNum, usingEndless, endlessUnlocked, muteGame));
			foreach (string frame in frames) {
				SystemEvents.CheckEvents ();
				Director.Instance.Update ();
				Director.Instance.Render ();
			}
			return output.ToString ();
		}

		static string saved (string file)
		{
			// Null means the file was never written in this run, since play deletes both files
			// first.
			return File.Exists (file) ? Encoding.Unicode.GetString (File.ReadAllBytes (file)) : null;
		}

		[Fact]
		public void lossShowsTheSectorsFromHome ()
		{
			// Render prints only when the sprite list changes, so one unchanged frame gives one
			// line. A sector count of 3 reads SECTORS, and 1 reads SECTOR.
			Assert.Equal ("GameOverScene: endScreen.png (480,272) | audioOn.png (57.6,54.4) | 3 SECTORS FROM HOME (480,353.6)\n", play (false, 3, false, false, false, ""));
			Assert.EndsWith ("| 1 SECTOR FROM HOME (480,353.6)\n", play (false, 1, false, false, false, ""));
		}

		[Fact]
		public void endlessLossShowsTheWavesSurvived ()
		{
			// Endless mode counts one wave fewer than the sector number: 5 gives 4 waves, and 2
			// gives 1 wave.
			Assert.EndsWith ("| SURVIVED 4 WAVES (480,353.6)\n", play (false, 5, true, false, false, ""));
			Assert.EndsWith ("| SURVIVED 1 WAVE (480,353.6)\n", play (false, 2, true, false, false, ""));
		}

		[Fact]
		public void onlyTheFirstWinUnlocksEndlessMode ()
		{
			Assert.EndsWith ("GameOverScene: endScreenWin.png (480,272) | audioOn.png (57.6,54.4) | Endless Mode unlocked! (480,353.6)\n", play (true, 3, false, false, false, ""));
			Assert.Equal ("unlocked", saved ("/Documents/endlessUnlockData.dat"));
			Assert.Equal ("GameOverScene: endScreenWin.png (480,272) | audioOn.png (57.6,54.4)\n", play (true, 3, false, true, false, ""));
			Assert.Null (saved ("/Documents/endlessUnlockData.dat"));
		}

		[Fact]
		public void releasingATouchOnTheAudioIconTogglesTheSound ()
		{
			Assert.Contains ("saved mute!\nGameOverScene: endScreen.png (480,272) | audioOff.png", play (false, 3, false, false, false, tapIcon));
			Assert.Equal ("mute", saved ("/Documents/muteData.dat"));
			Assert.EndsWith ("| audioOn.png (57.6,54.4) | 3 SECTORS FROM HOME (480,353.6)\n", play (false, 3, false, false, false, tapIcon, tapIcon));
			Assert.Equal ("sound", saved ("/Documents/muteData.dat"));
			// A press on the icon that is released elsewhere toggles nothing and saves nothing.
			Assert.DoesNotContain ("audioOff.png", play (false, 3, false, false, false, "down -0.44 0.4", "up 0 0"));
			Assert.Null (saved ("/Documents/muteData.dat"));
		}

		[Fact]
		public void startDimsTheScreenBeepsAndOpensTheTitleOnTheThirdFrame ()
		{
			Assert.EndsWith ("sound shieldStartup.wav\nGameOverScene: endScreen.png (480,272) alpha 0.3 | audioOn.png (57.6,54.4) | 3 SECTORS FROM HOME (480,353.6) alpha 0.3 | loadingText.png (480,272)\n", play (false, 3, false, false, false, "start", ""));
			Assert.IsType<GameOverScene> (Director.Instance.CurrentScene);
			// The third frame replaces the scene with TitleScene. When muted, the start beep is
			// not printed.
			Assert.EndsWith ("| loadingText.png (480,272)\nTitleScene: titleScreen.png (480,272)\n", play (false, 3, false, false, true, "start", "", ""));
			Assert.IsType<TitleScene> (Director.Instance.CurrentScene);
			Assert.DoesNotContain ("sound", play (false, 3, false, false, true, "start"));
		}
	}
}
