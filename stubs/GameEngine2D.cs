// A plain stand-in for the PlayStation Mobile SDK's GameEngine2D, not the SDK: just the members the game
// calls. Render draws nothing; it prints the scene's sprites to standard output when they change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace Sce.PlayStation.HighLevel.GameEngine2D
{
	public class Node
	{
		internal readonly List<Node> Children = new List<Node> ();
		public void AddChild (Node child) { Children.Add (child); }
		public void RegisterDisposeOnExitRecursive () {}
		public virtual void Update (float dt) {}
		public virtual void OnExit () { Scheduler.Instance.Targets.Remove (this); }
	}

	public class Scene : Node
	{
		public readonly Camera2D Camera = new Camera2D ();
	}

	// The world is one unit a pixel, with the origin at the bottom left of the viewport.
	public class Camera2D
	{
		ImageRect viewport;
		public void SetViewFromViewport () { viewport = Director.Instance.GL.Context.GetViewport (); }
		public Vector2 NormalizedToWorld (Vector2 n) { return new Vector2 (viewport.X + (n.X + 1) / 2 * viewport.Width, viewport.Y + (n.Y + 1) / 2 * viewport.Height); }
	}

	public class SpriteUV : Node
	{
		public TextureInfo TextureInfo;
		public Vector2 Position, Scale, Pivot;
		public Vector4 Color = new Vector4 (1, 1, 1, 1);
		public SpriteUV () {}
		public SpriteUV (TextureInfo textureInfo) { TextureInfo = textureInfo; }
	}

	public class Scheduler
	{
		public static Scheduler Instance = new Scheduler ();
		internal readonly List<Node> Targets = new List<Node> ();
		public void ScheduleUpdateForTarget (Node target, int priority, bool pause) { Targets.Add (target); }
	}

	public class Director
	{
		public static Director Instance;
		public readonly GraphicsContextAlpha GL = new GraphicsContextAlpha ();
		public Scene CurrentScene;
		string shown;

		// Also makes /Documents, where the console keeps an app's saved files.
		public static void Initialize ()
		{
			Instance = new Director ();
			Scheduler.Instance = new Scheduler ();
			Directory.CreateDirectory ("/Documents");
		}

		public void RunWithScene (Scene scene) { CurrentScene = scene; }
		public void ReplaceScene (Scene scene) { CurrentScene.OnExit (); CurrentScene = scene; }
		public void Update () { foreach (Node target in Scheduler.Instance.Targets.ToArray ()) target.Update (1 / 60f); }

		// Prints "Scene: texture (x,y) alpha a | ..." for the sprites in drawing order, when that changes.
		public void Render ()
		{
			List<string> sprites = new List<string> ();
			draw (CurrentScene, sprites);
			string line = CurrentScene.GetType ().Name + ": " + string.Join (" | ", sprites);
			if (line != shown)
				Console.WriteLine (shown = line);
		}

		static void draw (Node node, List<string> sprites)
		{
			foreach (Node child in node.Children) {
				if (child is SpriteUV sprite)
					sprites.Add (sprite.TextureInfo.Texture.Name + " " + sprite.Position + (sprite.Color.W < 1 ? " alpha " + sprite.Color.W.ToString (CultureInfo.InvariantCulture) : ""));
				draw (child, sprites);
			}
		}
	}
}

namespace Sce.PlayStation.HighLevel.GameEngine2D.Base
{
	public class GraphicsContextAlpha
	{
		public readonly GraphicsContext Context = new GraphicsContext ();
	}

	public class TextureInfo
	{
		public readonly Texture2D Texture;
		public TextureInfo (Texture2D texture) { Texture = texture; }
		public Vector2 TextureSizef { get { return new Vector2 (Texture.Width, Texture.Height); } }
		public void Dispose () {}
	}

	// Start is pressed in the frames that SystemEvents.CheckEvents reads as "start".
	public static class Input2
	{
		public static readonly GamePad GamePad0 = new GamePad ();
		public class GamePad { public readonly Button Start = new Button (); }
		public class Button { public bool Press; }
	}
}

namespace Sce.PlayStation.HighLevel.UI
{
	public static class UISystem {}
}
