// A plain stand-in for the PlayStation Mobile SDK's core, not the SDK: just the members the game calls.
// Files load from the program's own folder, the screen is 960x544, standard input is the console's input
// and standard output its speaker.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace Sce.PlayStation.Core
{
	public record struct Vector2 (float X, float Y)
	{
		public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2 (a.X + b.X, a.Y + b.Y); }
		public static Vector2 operator * (Vector2 v, float f) { return new Vector2 (v.X * f, v.Y * f); }
		public Vector2 Rotate (float angle) { return new Vector2 (X * MathF.Cos (angle) - Y * MathF.Sin (angle), X * MathF.Sin (angle) + Y * MathF.Cos (angle)); }
		public override string ToString () { return string.Format (CultureInfo.InvariantCulture, "({0:0.###;-0.###;0},{1:0.###;-0.###;0})", X, Y); }
	}

	public record struct Vector4 (float X, float Y, float Z, float W);

	static class Resource
	{
		// Opens "Application/..." or "/Application/..." under the program's folder; a missing file throws.
		internal static byte[] Read (string path) { return File.ReadAllBytes (Path.Combine (AppContext.BaseDirectory, path.TrimStart ('/'))); }
	}
}

namespace Sce.PlayStation.Core.Environment
{
	public static class SystemEvents
	{
		// One line of standard input is one frame: "", "start", "down X Y" or "up X Y"; its end closes the app.
		public static void CheckEvents ()
		{
			string line = Console.ReadLine ();
			if (line == null)
				System.Environment.Exit (0);
			string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			Input2.GamePad0.Start.Press = words.Length == 1 && words[0] == "start";
			Touch.GetData (0).Clear ();
			if (words.Length == 3)
				Touch.GetData (0).Add (new TouchData { Status = Enum.Parse<TouchStatus> (words[0], true), X = float.Parse (words[1], CultureInfo.InvariantCulture), Y = float.Parse (words[2], CultureInfo.InvariantCulture) });
		}
	}
}

namespace Sce.PlayStation.Core.Graphics
{
	public enum PixelFormat { Rgba }

	public class GraphicsContext
	{
		public ImageRect GetViewport () { return new ImageRect (0, 0, 960, 544); }
	}

	public class Texture2D
	{
		public readonly int Width, Height;
		// The picture's file name, or the text drawn on the Image that filled it.
		internal string Name;

		public Texture2D (string fileName, bool mipmap)
		{
			byte[] png = Resource.Read (fileName);
			Width = BinaryPrimitives.ReadInt32BigEndian (png.AsSpan (16));
			Height = BinaryPrimitives.ReadInt32BigEndian (png.AsSpan (20));
			Name = Path.GetFileName (fileName);
		}

		public Texture2D (int width, int height, bool mipmap, PixelFormat format) { Width = width; Height = height; }
		public void SetPixels (int level, byte[] pixels, PixelFormat format) { Image.Drawn.TryGetValue (pixels, out Name); }
		public void Dispose () {}
	}
}

namespace Sce.PlayStation.Core.Audio
{
	public class Sound
	{
		readonly string name;
		public Sound (string fileName) { Resource.Read (fileName); name = Path.GetFileName (fileName); }
		public SoundPlayer CreatePlayer () { return new SoundPlayer (name); }
		public void Dispose () {}
	}

	public class SoundPlayer
	{
		readonly string name;
		internal SoundPlayer (string name) { this.name = name; }
		public void Play () { Console.WriteLine ("sound " + name); }
		public void Dispose () {}
	}
}

namespace Sce.PlayStation.Core.Input
{
	public enum TouchStatus { None, Down, Up }

	public struct TouchData
	{
		public float X, Y;
		public TouchStatus Status;
	}

	public static class Touch
	{
		static readonly List<TouchData> frame = new List<TouchData> ();
		public static List<TouchData> GetData (int deviceIndex) { return frame; }
	}
}

namespace Sce.PlayStation.Core.Imaging
{
	public enum ImageMode { Rgba }
	public enum FontStyle { Regular }
	public record struct ImageSize (int Width, int Height);
	public record struct ImageColor (int R, int G, int B, int A);
	public record struct ImagePosition (int X, int Y);
	public record struct ImageRect (int X, int Y, int Width, int Height);

	public class Font
	{
		readonly int size;
		public Font (string fileName, int size, FontStyle style) { Resource.Read (fileName); this.size = size; }
		public int GetTextWidth (string text) { return text.Length * size * 3 / 5; }
		public void Dispose () {}
	}

	// Draws no glyphs: the pixels it hands out remember the text, which names the texture they fill.
	public class Image
	{
		internal static readonly ConditionalWeakTable<byte[], string> Drawn = new ConditionalWeakTable<byte[], string> ();
		readonly ImageSize size;
		string text = "";

		public Image (ImageMode mode, ImageSize size, ImageColor color) { this.size = size; }
		public void DrawText (string text, ImageColor color, Font font, ImagePosition position) { this.text += text; }
		public void Dispose () {}

		public byte[] ToBuffer ()
		{
			byte[] pixels = new byte[size.Width * size.Height * 4];
			Drawn.Add (pixels, text);
			return pixels;
		}
	}
}
