/*
 * Plays whole sessions through the host's Game and Player: it launches at a level, taps through
 * the intro, the sequence, the dots and the end window, then checks scene objects, printed output
 * and the save files in the session's data folder. AtLevelScreen starts each session and replaces
 * g, so earlier output is kept in seen for Dispose to check. Until advances one frame at a time
 * and runs the optional watch check each frame. Playing, Pick, Win and Lose build on one another,
 * and tests chain them in that order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class JobsPlayTests : IDisposable
{
	Game g;
	/// <summary>
	/// Output of sessions that AtLevelScreen has replaced; without it Dispose would only check the
	/// last one.
	/// </summary>
	string seen = "";
	Action watch;
	static GameEngine E => Game.Find<GameEngine>("GameMaster");
	static PunteggioHandler Score => Game.Find<PunteggioHandler>("Punteggio");
	static IEnumerable<DotBehaviour> Dots => Game.Kids<DotBehaviour>("Game");
	static GUITexture TapToContinue => Game.Kids<GUITexture>("Game").FirstOrDefault(t => t.texture.name == "TapToContinue");
	static string[] Texts => Game.Kids<GUIText>("EndGameWindow(Clone)").Where(t => t.enabled).Select(t => t.text).ToArray();
	static int Stars => Enumerable.Range(1, 3).Select(i => Game.Find<GUITexture>("Icona_stella_tump" + i)).Count(s => s.enabled && s.texture.name == "stellaPiena");
	string Read(string file) => File.ReadAllText(Path.Combine(g.Data, file));
	/// <summary>
	/// Starts at an Output length taken earlier, so only tones printed after that mark count.
	/// </summary>
	string[] Tones(int from) => Regex.Matches(g.Output.Substring(from), @"play (tone\d+)").Select(m => m.Groups[1].Value).ToArray();

	public void Dispose() => Assert.DoesNotContain("exception", seen + g?.Output);

	/// <summary>
	/// The check runs before each 1/60 s step; 30000 steps, about 500 s of game time, fail the test
	/// rather than let it hang.
	/// </summary>
	void Until(Func<bool> done)
	{
		for (int i = 0; !done(); i++, g.Player.Wait(1 / 60f))
		{
			Assert.True(i < 30000, "timed out");
			watch?.Invoke();
		}
	}

	void AtLevelScreen(int level, string stars = null, int seed = 7, string data = null)
	{
		// Passing data reuses an earlier session's folder and files; a stars text such as "2 900"
		// is written before launch so the game reads it as the stored result.
		data ??= Directory.CreateTempSubdirectory("game").FullName;
		if (stars != null)
			File.WriteAllText(Path.Combine(data, $"StarJson{level}.txt"), stars);
		seen += g?.Output;
		g = new Game(level, data, seed);
		g.PastIntro();
		g.Player.Wait(1);
	}

	/// <summary>Returns where the output stood before the tap on the circle.</summary>
	int Playing(int level, string stars = null)
	{
		AtLevelScreen(level, stars);
		int mark = g.Output.Length;
		g.Player.Tap("cerchioLivello");
		Until(() => GameObject.Find("Game"));
		return mark;
	}

	/// <summary>Lets the next colour go out unpicked <paramref name="misses"/> times, then taps it while it shows, so none goes out by chance.</summary>
	DotBehaviour Pick(int misses)
	{
		// Each unpicked colour costs 20, so this waits for the counter to fall that far: at 500
		// points with 3 misses it waits for 440.
		int to = Score.punteggioValue - 20 * misses;
		Until(() => Score.punteggioValue == to);
		DotBehaviour d = null;
		Until(() => (d = Dots.FirstOrDefault(x => x.Phase <= 2 && x.guiTexture.color.a > 0.1f && x.dotColor == E.ColorList[0])) != null);
		g.Tap(d.guiTexture);
		return d;
	}

	void Win(params int[] misses)
	{
		// With no counts, new int[n] gives one zero per remaining colour, so each colour is picked
		// at once.
		foreach (int m in misses.Length > 0 ? misses : new int[E.ColorList.Count])
			Pick(m);
		Until(() => TapToContinue != null);
		g.Tap(TapToContinue);
		g.Player.Wait(2);
	}

	void Lose()
	{
		// Tapping a lit dot that is not the next colour ends the level as a loss.
		g.TapLit(false);
		g.Player.Wait(2);
	}

	[Fact]
	public void LevelScreen_ShowsTheLevelInItsColour_ATapOnTheCircleClosesIntoTheSequence()
	{
		AtLevelScreen(5);
		Color c = Game.Find<Colors>("ColorController").GetColorForLevel(5);
		GUIText number = Game.Find<GUIText>("LevelNumber");
		GUITexture bar = Game.Find<GUITexture>("TopBar");
		// Colours gives channels in 0 to 255, so the label's colour is that scaled to 0 to 1, and
		// the circle's colour is half of it.
		Assert.Equal(("5", new Color(c.r / 255, c.g / 255, c.b / 255)), (number.text, number.color));
		Assert.Equal(new Color(c.r / 510, c.g / 510, c.b / 510), Game.Find<GUITexture>("cerchioLivello").color);
		Assert.InRange(bar.color.a, 0.25f, 0.26f);
		g.Player.Tap("CerchiettoMenu");
		g.Player.Wait(0.5f);
		Assert.NotNull(GameObject.Find("Mood"));

		g.Player.Tap("cerchioLivello");
		g.Player.Wait(0.5f);
		Assert.Null(GameObject.Find("Mood"));
		Assert.Equal(Screen.height, bar.pixelInset.y);
		// Reads the Animator's private bools table by reflection to see that Close was set.
		var bools = typeof(Animator).GetField("bools", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game.Find<Animator>("Curtain"));
		Assert.True(((Dictionary<string, bool>)bools)["Close"]);
		g.Player.Wait(1.3f);
		Assert.Null(GameObject.Find("Sequencer"));
		g.Player.Wait(0.3f);
		Assert.NotNull(GameObject.Find("Sequencer"));
	}

	[Fact]
	public void Sequence_ShowsTheLevelsColours_EachWithItsToneAndAHundredPoints()
	{
		AtLevelScreen(16, seed: 4);
		int mark = g.Output.Length;
		g.Player.Tap("cerchioLivello");
		var shown = new List<(Color, int)>();
		float last = 0;
		// Records a colour only on the frame the dot's alpha first reaches about 1, with the score
		// at that moment, so each showing counts once.
		Until(() =>
		{
			GUITexture dot = Game.Find<GUITexture>("SequencerDot");
			if (dot != null && dot.color.a >= 0.99f && last < 0.99f)
				shown.Add((new Color(dot.color.r, dot.color.g, dot.color.b), Score.punteggioValue));
			last = dot?.color.a ?? 0;
			return GameObject.Find("Game");
		});
		List<Color> seq = E.ColorListOriginal;
		string[] tones = Tones(mark);
		int n = E.LevelIndicator(16);
		Assert.Equal(seq, shown.Select(s => s.Item1));
		Assert.Equal(Enumerable.Range(1, n).Select(i => i * 100), shown.Select(s => s.Item2));
		Assert.Equal(n, tones.Length);
		// Equal colours must have equal tones, and different colours different tones.
		for (int i = 0; i < n; i++)
			for (int j = 0; j < i; j++)
				Assert.Equal(seq[i] == seq[j], tones[i] == tones[j]);
		for (int i = 2; i < n; i++)
			Assert.False(seq[i] == seq[i - 1] && seq[i] == seq[i - 2]);
		Assert.Null(GameObject.Find("Sequencer"));
	}

	[Fact]
	public void Play_RightTapsScoreCombos_MissesCost20_TheLastWinsAndReplaysTillATap()
	{
		int mark = Playing(4);
		string[] seq = Tones(mark);
		Color[] palette = Game.Find<Colors>("ColorController").matrixColors.Take(5).Select(c => new Color(c.r / 2, c.g / 2, c.b / 2)).ToArray();
		// Runs every frame of Until: each dot's colour must be one of the first five palette
		// colours halved, and no two dots may share a grid cell.
		watch = () =>
		{
			Assert.All(Dots, d => Assert.Contains(d.dotColor, palette));
			Assert.Equal(Dots.Count(), Dots.Select(d => (d.myX, d.myY)).Distinct().Count());
		};
		var scores = new List<int>();
		foreach (int m in new[] { 0, 0, 0, 3 })
		{
			Assert.Equal(4, Pick(m).Phase);
			scores.Add(Score.punteggioValue);
		}
		watch = null;
		// The fourth pick waits for 500 − 3·20 = 440 before its tap.
		Assert.Equal(new[] { 400, 440, 500, 440 }, scores);
		Assert.Equal(seq.Concat(seq), Tones(mark));

		int won = g.Output.Length;
		Until(() => GameObject.Find("Complimenti(Clone)"));
		Assert.NotEmpty(Game.Find<GUIText>("Complimenti(Clone)").text);
		g.Player.Wait(4);
		// Before any tap, the won sequence plays its tones twice more and the end window stays
		// closed.
		Assert.Equal(seq.Concat(seq), Tones(won).Take(8));
		Assert.Null(GameObject.Find("EndGameWindow(Clone)"));
		g.Tap(TapToContinue);
		g.Player.Wait(0.1f);
		Assert.NotNull(GameObject.Find("EndGameWindow(Clone)"));
	}

	[Theory]
	[InlineData(null, "New Record!", "3 400")]
	[InlineData("2 900", "Best Score 900", "3 900")]
	[InlineData(null, "Try Again!", "0 0")]
	public void EndWindow_ShowsAndSavesTheResult(string stored, string line, string saved)
	{
		bool won = line != "Try Again!";
		Playing(2, stored);
		if (won)
			Win();
		else
			Lose();
		Assert.Equal(won ? new[] { "LVL 2", "400", line } : new[] { "LVL 2", line }, Texts);
		Assert.Equal(won ? 3 : 0, Stars);
		// A win saves three stars with the better of the old and new score and unlocks level 3; a
		// loss saves "0 0" and leaves level 2.
		Assert.Equal((saved, won ? "3" : "2"), (Read("StarJson2.txt"), Read("TumpLevel.txt")));
	}

	[Theory]
	[InlineData(true, "Cerchio_grande_new", 3, null)]
	[InlineData(false, "Cerchio_grande_new", 2, true)]
	[InlineData(true, "Icona_repeat_july", 2, true)]
	[InlineData(false, "iconaAvantiJuly", 2, false)]
	[InlineData(true, "Icona_livelli_2", 0, null)]
	public void EndWindow_Buttons(bool win, string button, int level, bool? sameSequence)
	{
		Playing(2);
		List<Color> before = E.ColorList.ToList();
		if (win)
			Win();
		else
			Lose();
		g.Player.Tap(button);
		g.Player.Wait(1.5f);
		if (level == 0)
		{
			Assert.NotNull(GameObject.Find("LevelInterface"));
			return;
		}
		Assert.Equal(level.ToString(), Game.Find<GUIText>("LevelNumber").text);
		if (sameSequence == null)
			return;
		g.Player.Tap("cerchioLivello");
		Until(() => GameObject.Find("Game"));
		Assert.Equal(sameSequence, before.SequenceEqual(E.ColorList));
	}

	[Fact]
	public void Files_KeepAWinThroughALaterLoss_NextLaunchOpensTheUnlockedLevel()
	{
		Playing(2);
		Win();
		g.Player.Tap("Icona_repeat_july");
		g.Player.Wait(1.5f);
		g.Player.Tap("cerchioLivello");
		Until(() => GameObject.Find("Game"));
		Lose();
		// The loss after the win keeps level 3 and the best score of 400.
		Assert.Equal(("3", "3 400"), (Read("TumpLevel.txt"), Read("StarJson2.txt")));
		// Level 0 writes no level file, so the relaunch reads the one kept in the same folder.
		AtLevelScreen(0, data: g.Data);
		Assert.Equal("3", Game.Find<GUIText>("LevelNumber").text);
	}

	/// <summary>Level 4: 400 points from the sequence, 180 from combos; stars at 10, 210, 410. Each case
	/// as a record and, with a higher stored best, not.</summary>
	[Theory]
	[InlineData(new[] { 0, 0, 0, 25 }, 0, 0)]
	[InlineData(new[] { 0, 0, 0, 24 }, 20, 1)]
	[InlineData(new[] { 19, 0, 0, 0 }, 200, 1)]
	[InlineData(new[] { 18, 0, 0, 0 }, 220, 2)]
	[InlineData(new[] { 9, 0, 0, 0 }, 400, 2)]
	[InlineData(new[] { 8, 0, 0, 0 }, 420, 3)]
	public void EndWindow_StarThresholds(int[] misses, int score, int stars)
	{
		// Each row runs twice: once with no stored file, and once with a stored best of 999, which
		// stays while the new star count is saved.
		foreach (string stored in new[] { null, "0 999" })
		{
			Playing(4, stored);
			Win(misses);
			Assert.Equal(score.ToString(), Texts[1]);
			Assert.Equal(stars, Stars);
			Assert.Equal($"{stars} {(stored == null ? score : 999)}", Read("StarJson4.txt"));
		}
	}
}
