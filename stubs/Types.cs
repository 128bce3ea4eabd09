// Stand-in for the engine (Unity 4.x API): the plain value types, enums and static services that
// src/ calls. It draws nothing and plays no sound; it prints what a player would see or hear.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		public static Color white => new Color(1f, 1f, 1f, 1f);
		public static Color black => new Color(0f, 0f, 0f, 1f);
		public static bool operator ==(Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
		public static bool operator !=(Color x, Color y) => !(x == y);
		public override bool Equals(object o) => o is Color c && this == c;
		public override int GetHashCode() => HashCode.Combine(r, g, b, a);
		public override string ToString() => FormattableString.Invariant($"RGBA({r:0.000}, {g:0.000}, {b:0.000}, {a:0.000})");
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public float magnitude => (float)Math.Sqrt(x * x + y * y);
		public static Vector2 operator -(Vector2 p, Vector2 q) => new Vector2(p.x - q.x, p.y - q.y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 p, Vector3 q) => new Vector3(p.x + q.x, p.y + q.y, p.z + q.z);
		public static Vector3 operator -(Vector3 p, Vector3 q) => new Vector3(p.x - q.x, p.y - q.y, p.z - q.z);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		internal bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
		public static bool operator ==(Rect p, Rect q) => p.x == q.x && p.y == q.y && p.width == q.width && p.height == q.height;
		public static bool operator !=(Rect p, Rect q) => !(p == q);
		public override bool Equals(object o) => o is Rect r && this == r;
		public override int GetHashCode() => HashCode.Combine(x, y, width, height);
		public override string ToString() => FormattableString.Invariant($"({x:0.#}, {y:0.#}, {width:0.#}, {height:0.#})");
	}

	public static class Mathf
	{
		public static float Abs(float f) => Math.Abs(f);
		public static int Min(int a, int b) => Math.Min(a, b);
	}

	public enum KeyCode { None, Escape }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum DeviceType { Unknown, Handheld, Console, Desktop }
	public enum AndroidActivityIndicatorStyle { DontShow, Large, InversedLarge, Small, InversedSmall }

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	/// <summary>Input of the current frame, as the host set it.</summary>
	public static class Input
	{
		internal static bool down, held, up, escape;
		internal static Vector3 position;
		internal static Touch[] current = new Touch[0];
		/// <summary>
		/// This stub only ever reports button 0; Unity also reports mouse buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
		public static Vector3 mousePosition => position;
		public static Touch[] touches => (Touch[])current.Clone();
		public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && escape;
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; } = 1f / 60f;
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 640;
		public static int height { get; internal set; } = 960;
	}

	public static class Application
	{
		public static string persistentDataPath { get; internal set; } = ".";
		/// <summary>
		/// This stub only sets Engine.quitAsked for the host to read; in a Unity player build, Quit
		/// closes the application.
		/// </summary>
		public static void Quit() => Engine.quitAsked = true;
		public static void OpenURL(string url) => Engine.Print("open " + url);
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Print("log " + message);
		public static void LogError(object message) => Engine.Print("error " + message);
	}

	/// <summary>Seedable by the host.</summary>
	public static class Random
	{
		internal static System.Random rng = new System.Random(0);
		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
		/// <summary>
		/// The float range here never returns max, since NextDouble is below 1; Unity's float
		/// Random.Range can return max.
		/// </summary>
		public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
	}

	/// <summary>An AudioClip for each placeholder file in the host's Resources/&lt;path&gt;, in name order.</summary>
	public static class Resources
	{
		public static Object[] LoadAll(string path)
		{
			string dir = Path.Combine(Engine.resourcesPath, path);
			if (!Directory.Exists(dir))
				return new Object[0];
			return Directory.GetFiles(dir).OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal)
				.Select(f => (Object)new AudioClip(Path.GetFileNameWithoutExtension(f), 1f)).ToArray();
		}
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Always Handheld in this stub, whatever the host; Unity reports the device the game
		/// actually runs on.
		/// </summary>
		public static DeviceType deviceType => DeviceType.Handheld;
	}

	public static class iPhoneSettings
	{
		public static bool screenCanDarken { get; set; } = true;
	}

	public static class Handheld
	{
		/// <summary>
		/// Both are empty here; on a Unity handheld build they set and start the system's busy
		/// spinner.
		/// </summary>
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
		public static void StartActivityIndicator() { }
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1f;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine
	{
		internal Coroutine() { }
	}

	public sealed class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
	}

	public sealed class GUIStyleState
	{
		public Texture2D background;
	}

	public sealed class GUIStyle
	{
		public Font font;
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
		public RectOffset padding = new RectOffset();
		public RectOffset border = new RectOffset();
	}

	/// <summary>
	/// Immediate-mode GUI for OnGUI. Rects count y down from the top of the screen; a window's
	/// contents are placed from its corner. A button is true in the frame a tap is released in it.
	/// </summary>
	public static class GUI
	{
		public delegate void WindowFunction(int id);
		public static Color color { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		static Vector2 origin;

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
		{
			Engine.guiWindows.Add((clientRect, style?.normal.background));
			Vector2 before = origin;
			origin = new Vector2(clientRect.x, clientRect.y);
			try { func(id); }
			finally { origin = before; }
			return clientRect;
		}

		public static bool Button(Rect position, Texture image, GUIStyle style)
		{
			Rect r = new Rect(position.x + origin.x, position.y + origin.y, position.width, position.height);
			Engine.guiButtons.Add((r, image));
			return Input.up && r.Contains(new Vector2(Input.position.x, Screen.height - Input.position.y));
		}
	}
}
