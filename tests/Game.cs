using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh launch through the host's scene, with its own data folder and a fixed seed.</summary>
public sealed class Game
{
	public readonly Player Player;
	public readonly string Data;
	readonly StringWriter output = new StringWriter();

	public Game(int level = 0, string data = null, int seed = 7)
	{
		Data = data ?? Directory.CreateTempSubdirectory("game").FullName;
		if (level > 0)
			File.WriteAllText(Path.Combine(Data, "TumpLevel.txt"), level.ToString());
		Engine.Out = output;
		Player = new Player(640, 960, Data, seed);
	}

	public string Output => output.ToString();
	/// <summary>How many printed lines end with this text.</summary>
	public int Lines(string end) => Output.Split('\n').Count(l => l.TrimEnd().EndsWith(end));
	public GameEngine Engine_ => GameObject.Find("GameMaster").GetComponent<GameEngine>();
	public static T Find<T>(string name) where T : Component => GameObject.Find(name)?.GetComponent<T>();
	public static IEnumerable<T> Kids<T>(string name) where T : Component =>
		GameObject.Find(name).transform.Cast<Transform>().Select(t => t.GetComponent<T>()).Where(c => c != null);

	/// <summary>Waits for the intro to finish and taps its Dot32.</summary>
	public void PastIntro()
	{
		Player.Wait(4);
		Assert.True(Player.Tap("Dot32"));
		Player.Wait(1);
	}

	/// <summary>From the intro, the info button, then the info screen's play-tutorial button.</summary>
	public void ToSwipeTutorial()
	{
		Player.Wait(4);
		Assert.True(Player.Tap("Info(Clone)"));
		Player.Wait(3);
		Assert.True(Player.Tap("PlayTutorial"));
		Player.Wait(2);
	}

	public void Tap(GUIElement element) => Player.Tap(element.GetScreenRect());

	/// <summary>Waits until a lit dot is, or is not, the next colour of the sequence, then taps it.</summary>
	public void TapLit(bool next)
	{
		for (int i = 0; i < 900; i++)
		{
			DotBehaviour dot = GameObject.Find("Game") == null ? null : Kids<DotBehaviour>("Game")
				.FirstOrDefault(d => d.Phase == 1 && (d.dotColor == Engine_.ColorList[0]) == next);
			if (dot != null)
			{
				Tap(dot.guiTexture);
				return;
			}
			Player.Wait(1 / 60f);
		}
		throw new Exception("no such colour lit up");
	}
}
