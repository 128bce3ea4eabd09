/*
 * Calls the engine's save, colour and score members directly on a freshly launched game, without
 * taps, and checks their results and the files they leave in the game's data folder.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on: the save files, the colour tables and the score counter.</summary>
public class RulesTests
{
	[Fact]
	public void SaveFilesOnlyRiseAndAMissingOneReadsAsNothing()
	{
		Game g = new Game();
		GameEngine engine = g.Engine_;
		File.Delete(Path.Combine(g.Data, "TumpLevel.txt"));
		Assert.Equal(0, engine.ReadLevel());
		// Writing 3 after 5 leaves 5: the stored level only rises.
		engine.writeLevelOnFile(5);
		engine.writeLevelOnFile(3);
		Assert.Equal(5, engine.ReadLevel());

		string stars = Path.Combine(g.Data, "StarJson7.txt");
		File.Delete(stars);
		// A missing star file reads as zeros and is created as "0 0".
		Assert.Equal(new[] { 0, 0 }, engine.ReadStar("7"));
		Assert.Equal("0 0", File.ReadAllText(stars));
		engine.writeStarsOnFile("7", "2", "300");
		// Stars and best score rise separately: 2/300 then 1/400 give "2 400".
		engine.writeStarsOnFile("7", "1", "400");
		Assert.Equal("2 400", File.ReadAllText(stars));
		engine.writeStarsOnFile("7", "3", "100");
		Assert.Equal(new[] { 3, 400 }, engine.ReadStar("7"));
	}

	[Fact]
	public void LevelColoursWrapEvery35AndThePaletteGrowsEvery15Levels()
	{
		new Game();
		Colors colors = Game.Find<Colors>("ColorController");
		// Level 36 matches level 1, so level colours repeat every 35 levels; level 0 gives black.
		Assert.Equal(colors.GetColorForLevel(1), colors.GetColorForLevel(36));
		Assert.Equal(colors.GetColorForLevel(35), colors.GetColorForLevel(70));
		Assert.Equal(colors.GetColorForLevel(1), colors.GetColorForLevel(71));
		Assert.NotEqual(colors.GetColorForLevel(35), colors.GetColorForLevel(1));
		Assert.Equal(new Color(0, 0, 0), colors.GetColorForLevel(0));

		foreach (var (level, size) in new[] { (15, 5), (16, 7), (31, 9), (46, 11), (61, 13), (76, 15) })
		{
			// 400 draws per level should cover exactly the first size palette colours: 5 up to
			// level 15, then 2 more every 15 levels.
			HashSet<Color> seen = new HashSet<Color>(Enumerable.Range(0, 400).Select(i => colors.GetColorMatrixForLevel(level)));
			Assert.True(seen.SetEquals(colors.matrixColors.Take(size)), "level " + level);
		}
	}

	[Fact]
	public void ScoreCounterStopsOnItsTargetAndIgnoresTargetsOfMinus20OrBelow()
	{
		Game g = new Game();
		PunteggioHandler score = Game.Find<PunteggioHandler>("Punteggio");
		g.Player.Wait(0.1f);
		score.punteggioValue = 300;
		score.setValue(240);
		g.Player.Wait(0.5f);
		Assert.Equal(240, score.punteggioValue);
		// A fall from 300 to 240 prints CoinDown three times.
		Assert.Equal(3, g.Lines("play CoinDown"));
		score.setValue(380);
		g.Player.Wait(0.5f);
		Assert.Equal(380, score.punteggioValue);

		score.punteggioValue = 0;
		// A target of −20 is ignored: the value and its label stay at 0.
		score.setValue(-20);
		g.Player.Wait(0.5f);
		Assert.Equal(0, score.punteggioValue);
		Assert.Equal("0", Game.Find<GUIText>("Punteggio").text);
	}
}
