using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The engine player's part: loads the scene (every Awake), then runs frames, 60 to a second of
/// game time, on commands: wait S, tap X Y, tap NAME, drag X1 Y1 X2 Y2, key Escape, show, quit.
/// </summary>
public sealed class Player
{
	public Player(int width = 640, int height = 960, string data = null, int seed = 1)
	{
		data ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".memory-game");
		Directory.CreateDirectory(data);
		Engine.Reset(width, height, data, Path.Combine(AppContext.BaseDirectory, "Resources"), seed);
		Scene.Build();
		Engine.Load();
	}

	public void Wait(float seconds)
	{
		for (int i = (int)Math.Round(seconds * 60); i > 0 && !Engine.Quitted; i--)
			Engine.Frame();
	}

	public void Tap(float x, float y)
	{
		Engine.Pointer(TouchPhase.Began, x, y);
		Engine.Frame();
		Engine.Pointer(TouchPhase.Ended, x, y);
		Engine.Frame();
	}

	/// <summary>Taps the centre of the named object's GUI element; false when there is none.</summary>
	public bool Tap(string name)
	{
		GUIElement element = GameObject.Find(name)?.GetComponent<GUIElement>();
		if (element == null)
			return false;
		Tap(element.GetScreenRect());
		return true;
	}

	/// <summary>Taps the centre of a screen rect.</summary>
	public void Tap(Rect r) => Tap(r.x + r.width / 2, r.y + r.height / 2);

	/// <summary>Press, move over ten frames, release: a scroll for the mouse, a swipe for touches.</summary>
	public void Drag(float x1, float y1, float x2, float y2)
	{
		Engine.Pointer(TouchPhase.Began, x1, y1);
		Engine.Frame();
		for (int i = 1; i <= 10; i++)
		{
			Engine.Pointer(TouchPhase.Moved, x1 + (x2 - x1) * i / 10, y1 + (y2 - y1) * i / 10);
			Engine.Frame();
		}
		Engine.Pointer(TouchPhase.Ended, x2, y2);
		Engine.Frame();
	}

	public void Key(KeyCode key)
	{
		Engine.Key(key);
		Engine.Frame();
	}

	/// <summary>Each visible GUI element, then the OnGUI windows and buttons of the last frame.</summary>
	public string Show()
	{
		var lines = new System.Collections.Generic.List<string>();
		foreach (GameObject o in Engine.Scene)
		{
			GUITexture t = o.GetComponent<GUITexture>();
			if (t != null && t.enabled && t.color.a > 0)
				lines.Add($"texture {o.name} {t.GetScreenRect()} {t.color} {t.texture?.name}");
			GUIText s = o.GetComponent<GUIText>();
			if (s != null && s.enabled && s.color.a > 0)
				lines.Add($"text {o.name} {s.GetScreenRect()} {s.color} \"{s.text}\"");
		}
		lines.AddRange(Engine.GuiWindows.Select(g => $"window {g.rect} {g.texture?.name}"));
		lines.AddRange(Engine.GuiButtons.Select(g => $"button {g.rect} {g.texture?.name}"));
		return string.Join(Environment.NewLine, lines);
	}

	public void Quit() => Engine.Quit();

	/// <summary>Runs one command line; false once the game has quit.</summary>
	public bool Run(string line)
	{
		string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
		if (w.Length == 0 || w[0].StartsWith("#"))
			return !Engine.Quitted;
		Engine.Out.WriteLine("> " + line.Trim());
		try
		{
			switch (w[0])
			{
				case "wait": Wait(F(1)); break;
				case "tap" when w.Length == 3 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out _): Tap(F(1), F(2)); break;
				case "tap": if (!Tap(string.Join(" ", w.Skip(1)))) Engine.Out.WriteLine("nothing named " + string.Join(" ", w.Skip(1))); break;
				case "drag": Drag(F(1), F(2), F(3), F(4)); break;
				case "key": Key(Enum.Parse<KeyCode>(w[1])); break;
				case "show": Engine.Out.WriteLine(Show()); break;
				case "quit": Quit(); break;
				default: Engine.Out.WriteLine("commands: wait S, tap X Y, tap NAME, drag X1 Y1 X2 Y2, key Escape, show, quit"); break;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
		{
			Engine.Out.WriteLine("bad command: " + line.Trim());
		}
		return !Engine.Quitted;
	}

	public static int Main(string[] args)
	{
		int width = 640, height = 960, seed = Environment.TickCount;
		string data = null;
		for (int i = 0; i + 1 < args.Length; i += 2)
			switch (args[i])
			{
				case "--size":
					string[] size = args[i + 1].Split('x');
					width = int.Parse(size[0]);
					height = int.Parse(size[1]);
					break;
				case "--data": data = args[i + 1]; break;
				case "--seed": seed = int.Parse(args[i + 1]); break;
				default:
					Console.Error.WriteLine("usage: Host [--size WxH] [--data FOLDER] [--seed N]");
					return 2;
			}
		Player player = new Player(width, height, data, seed);
		string line;
		while ((line = Console.ReadLine()) != null)
			if (!player.Run(line))
				return 0;
		player.Quit();
		return 0;
	}
}
