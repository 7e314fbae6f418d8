/*
 * Shows the end-of-run screen and returns to the title scene once Start is pressed. The
 * constructor picks the loss or win background, builds the audio toggle and an optional line of
 * text, and saves the endless unlock on a first win. It then schedules Update for every frame.
 * Update keeps the sprites placed against the viewport and handles Start by dimming the screen and
 * arming a short countdown. It also checks touch releases against the audio icon, toggling mute
 * and saving that choice to a file.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.UI;
using System.IO;

namespace HermitCrabInSpace {
	public class GameOverScene : Scene
	{
		Texture2D titlePic;
		TextureInfo textureInfo;
		SpriteUV title;
		SpriteUV loadingText;
		/// <summary>
		/// At -1 the scene is idle. Update decrements this every frame, so it only reaches zero
		/// after Start has set it to 3.
		/// </summary>
		int timerToStartGame = -1;
		SpriteUV sectorText;
		Font sectorFont;

		bool muteGame;
		public Sound beepSound;
		public SoundPlayer beepSoundPlayer;
		TextureInfo audioOnTI = new TextureInfo (new Texture2D ("Application/images/ui/audioOn.png", false)); 
		TextureInfo audioOffTI = new TextureInfo (new Texture2D ("Application/images/ui/audioOff.png", false)); 
		SpriteUV audioSprite;
		public bool usingEndless;
		public bool endlessUnlocked;

		public GameOverScene (bool win, int sectorNum, bool _usingEndless, bool _endlessUnlocked, bool _muteGame)
		{

			muteGame = _muteGame;
			usingEndless = _usingEndless;
			this.endlessUnlocked = _endlessUnlocked;
			bool justUnlockedEndless = false;
			// The first win unlocks endless mode and writes the unlock to disk straight away.
			// justUnlockedEndless then makes the text show the unlock message instead of a count.
			if (win && this.endlessUnlocked == false) { 
				this.endlessUnlocked = true;
				justUnlockedEndless = true;
				saveEndlessUnlock();
			}



			Camera.SetViewFromViewport ();

			if(!win)
				titlePic = new Texture2D ("Application/images/ui/endScreen.png", false);
			else
				titlePic = new Texture2D ("Application/images/ui/endScreenWin.png", false);
			textureInfo = new TextureInfo (titlePic);
			title=new SpriteUV(textureInfo);
			// Scaling by the texture's pixel size makes the sprite draw at native size under the
			// viewport-based camera.
			title.Scale = textureInfo.TextureSizef;
			title.Pivot = new Vector2 (.5f, .5f);
			title.Position = new Vector2(Director.Instance.GL.Context.GetViewport().Width/2, Director.Instance.GL.Context.GetViewport().Height/2);
			AddChild (title);

			audioSprite = new SpriteUV ();
			if (muteGame)
				audioSprite.TextureInfo = audioOffTI;
			else
				audioSprite.TextureInfo = audioOnTI;
			audioSprite.Scale = audioSprite.TextureInfo.TextureSizef;
			audioSprite.Pivot = new Vector2(.5f,.5f);

			AddChild (audioSprite);


			// This is built now but only added as a child when Start is pressed.
			loadingText = new SpriteUV(new TextureInfo(new Texture2D("Application/images/ui/loadingText.png", false)));
			loadingText.Scale = loadingText.TextureInfo.TextureSizef;
			loadingText.Pivot = new Vector2 (.5f, .5f);



			beepSound = new Sound("Application/audio/shieldStartup.wav");
			beepSoundPlayer = beepSound.CreatePlayer();

			//maybe show text, "X SECTORS FROM HOME"
			sectorText = null;
			// The text appears on a loss, or on the win that first unlocks endless. A win with
			// endless already unlocked shows only the background.
			if (win == false || justUnlockedEndless) {
				sectorText = getSectorText (sectorNum, usingEndless, justUnlockedEndless);
				AddChild (sectorText);
			}

			// Registers this scene with the scheduler so Update runs each frame.
			Scheduler.Instance.ScheduleUpdateForTarget (this, 0, false);


			// Discards any pending touch data before the first Update reads it.
			Touch.GetData (0).Clear();

			this.RegisterDisposeOnExitRecursive();
		}

		public override void Update (float dt)
		{
			base.Update (dt);
			// Positions are recomputed every frame from the current viewport rather than fixed
			// once.
			title.Position = new Vector2(Director.Instance.GL.Context.GetViewport().Width/2, Director.Instance.GL.Context.GetViewport().Height/2);
			audioSprite.Position = new Vector2 (Director.Instance.GL.Context.GetViewport().Width*.06f, Director.Instance.GL.Context.GetViewport().Height*.1f);
			loadingText.Position = new Vector2(Director.Instance.GL.Context.GetViewport().Width/2, Director.Instance.GL.Context.GetViewport().Height/2);

			if (Input2.GamePad0.Start.Press) {
				// Presses are ignored unless this scene is the one being shown.
				if(Director.Instance.CurrentScene == this) {
					timerToStartGame = 3;
					AddChild (loadingText);
					float startingOpacity=.3f;
					title.Color = new Vector4 (1,1,1,startingOpacity);
					if(sectorText!=null)
						sectorText.Color = new Vector4(1,1,1,startingOpacity);
					if (!muteGame) {
						beepSoundPlayer.Play ();
					}
				}
			}

			//let's also handle touches here
			List<TouchData> data = Touch.GetData (0);
			if (data.Count > 0) {
				TouchData td = data [0];
				// Touch Y is negated to point upward and the point is doubled into the -1..1 range
				// that NormalizedToWorld maps to world coordinates.
				Vector2 touchLoc = new Vector2 (td.X, -td.Y);
				Vector2 nLoc = Camera.NormalizedToWorld (touchLoc * 2);
				// Acting only on release makes one tap toggle once, however long the finger is
				// held.
				if (td.Status == TouchStatus.Up) {
					//check the boundaries of this sprite
					Vector2 topLeft = new Vector2(audioSprite.Position.X-audioSprite.Scale.X/2, audioSprite.Position.Y-audioSprite.Scale.Y/2);
					Vector2 bottomRight = new Vector2(audioSprite.Position.X+audioSprite.Scale.X/2, audioSprite.Position.Y+audioSprite.Scale.Y/2);
					if(nLoc.X>topLeft.X&&nLoc.X<bottomRight.X&&nLoc.Y>topLeft.Y&&nLoc.Y<bottomRight.Y) {
						toggleMute ();	
					}
				}
			}
				

			// Example: Start sets the timer to 3 and this line drops it to 2. The next frames give
			// 1, then 0, which replaces the scene.
			if ((timerToStartGame = timerToStartGame - 1) == 0) { 
				Director.Instance.ReplaceScene (new TitleScene ());
			}

		}

		/// <summary>
		/// Flips the flag, swaps the icon and overwrites muteData.dat with "mute" or "sound" as
		/// UTF-16 bytes. FileMode.Create truncates any earlier content.
		/// </summary>
		public void toggleMute() {
			muteGame = !muteGame;
			if (muteGame)
				audioSprite.TextureInfo = audioOffTI;
			else
				audioSprite.TextureInfo = audioOnTI;

			//now save the setting
			string s;
			if (muteGame)
				s = "mute";
			else
				s = "sound";
			byte[] muteData = Encoding.Unicode.GetBytes (s);

			using (var stream = File.Open ("/Documents/muteData.dat", FileMode.Create)) {
				stream.SetLength (muteData.Length);
				stream.Write (muteData, 0, muteData.Length);
				stream.Close ();
				Console.WriteLine ("saved mute!");
			}


		}

		/// <summary>
		/// Replaces endlessUnlockData.dat with "unlocked" encoded as UTF-16.
		/// </summary>
		public void saveEndlessUnlock() {
			string s;
			s = "unlocked";
				byte[] unlockData = Encoding.Unicode.GetBytes (s);

			using (var stream = File.Open ("/Documents/endlessUnlockData.dat", FileMode.Create)) {
					stream.SetLength (unlockData.Length);
					stream.Write (unlockData, 0, unlockData.Length);
					stream.Close ();
					Console.WriteLine ("saved unlock!");
			}	
		}

		/// <summary>
		/// The unlock message takes priority over the wave count, which takes priority over the
		/// sector count. Endless mode shows num minus one: 3 gives "SURVIVED 2 WAVES" and 2 gives
		/// "SURVIVED 1 WAVE". The font lives in a field because makeTextureInfoFromText reads it,
		/// and it is disposed right after that call.
		/// </summary>
		public SpriteUV getSectorText(int num, bool endless, bool justUnlockedEndless) {
			SpriteUV ui = new SpriteUV();
			float width = Director.Instance.GL.Context.GetViewport().Width;
			float height = Director.Instance.GL.Context.GetViewport().Height;

			sectorFont = new Font("/Application/fonts/Venera-500.otf", 35, FontStyle.Regular);
				
			//let's create a UI element with text
			string sectorText = num.ToString () + " SECTORS FROM HOME";
			if (num == 1)
				sectorText = num.ToString () + " SECTOR FROM HOME";

			if (endless) {
				num -= 1;
				sectorText = "SURVIVED " + num.ToString () + " WAVES";
				if (num == 1)
					sectorText = "SURVIVED " + num.ToString () + " WAVE";
			}

			if (justUnlockedEndless)
				sectorText = "Endless Mode unlocked!";

			ui.TextureInfo = makeTextureInfoFromText (sectorText);
			sectorFont.Dispose ();
			ui.Scale = ui.TextureInfo.TextureSizef;
			ui.Pivot = new Vector2 (.5f, .5f);
			ui.Position = new Vector2(width/2, height*.65f);
			return ui;
		}

		public TextureInfo makeTextureInfoFromText(String text) {
			// Requires sectorFont to be set and not yet disposed.
			int width = sectorFont.GetTextWidth(text);
			ImagePosition txtPos = new ImagePosition(0, 0);
			// The image is exactly as wide as the text and a fixed 200 pixels tall, whatever the
			// font size.
			Image image = new Image(ImageMode.Rgba, 
				new ImageSize(width, 200), 
				new ImageColor(82, 157, 198, 0));
			image.DrawText(text, 
				new ImageColor(82, 157, 198, 255), 
				sectorFont, 
				txtPos);
			Texture2D textTex = new Texture2D(width, 200, false, PixelFormat.Rgba);
			// The pixels are copied into the texture, so the image can be disposed. The returned
			// TextureInfo holds the only reference to the texture.
			textTex.SetPixels(0, image.ToBuffer(), PixelFormat.Rgba);
			image.Dispose();
			TextureInfo ui = new TextureInfo(textTex);
			return ui;
		}
			

		
		public override void OnExit ()
		{
			base.OnExit ();
		}

		/// <summary>
		/// Releases the textures and sound objects that the fields and constructor created, once
		/// the scene is collected.
		/// </summary>
		~GameOverScene() {
			titlePic.Dispose ();
			textureInfo.Dispose ();
			audioOffTI.Texture.Dispose ();
			audioOffTI.Dispose ();
			audioOnTI.Texture.Dispose ();
			audioOnTI.Dispose ();
			loadingText.TextureInfo.Texture.Dispose ();
			loadingText.TextureInfo.Dispose ();
			beepSound.Dispose();
			beepSoundPlayer.Dispose();
		}
	}
}
