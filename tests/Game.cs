using System;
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
	public GameEngine Engine_ => GameObject.Find("GameMaster").GetComponent<GameEngine>();
	public static T Find<T>(string name) where T : Component => GameObject.Find(name)?.GetComponent<T>();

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

	public void Tap(GUIElement element)
	{
		Rect r = element.GetScreenRect();
		Player.Tap(r.x + r.width / 2, r.y + r.height / 2);
	}

	/// <summary>Waits until the next colour of the sequence is lit, then taps it.</summary>
	public void TapNext()
	{
		for (int i = 0; i < 600; i++)
		{
			DotBehaviour next = GameObject.Find("Game").transform.Cast<Transform>().Select(t => t.GetComponent<DotBehaviour>())
				.FirstOrDefault(d => d != null && d.Phase == 1 && d.dotColor == Engine_.ColorList[0]);
			if (next != null)
			{
				Tap(next.guiTexture);
				return;
			}
			Player.Wait(1 / 60f);
		}
		throw new Exception("the next colour never lit up");
	}
}
