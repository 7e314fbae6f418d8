/*
 * Shows the title picture centred in the viewport at its own pixel size.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace HermitCrabInSpace {
	public class TitleScene : Scene
	{
		SpriteUV title;

		public TitleScene ()
		{
			Camera.SetViewFromViewport ();
			title = new SpriteUV (new TextureInfo (new Texture2D ("Application/images/ui/titleScreen.png", false)));
			// The scale is in pixels, so it sets the drawn size. The centre pivot makes the
			// position below the picture's middle, which is (480,272) on a 960x544 screen.
			title.Scale = title.TextureInfo.TextureSizef;
			title.Pivot = new Vector2 (.5f, .5f);
			title.Position = new Vector2 (Director.Instance.GL.Context.GetViewport ().Width/2, Director.Instance.GL.Context.GetViewport ().Height/2);
			AddChild (title);
		}
	}
}
