/*
 * Drives a fresh Game through a simulated player that presses keys, taps, drags and waits. Each
 * test then checks the scene by finding objects by name and by reading the text lines the game
 * writes to its output. Constructing a Game sets up the save files. A level argument changes which
 * screen follows the intro. PastIntro and ToSwipeTutorial skip ahead so a test can start at a
 * tutorial.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>From the launch to the first level: intro, info screen and the two tutorials.</summary>
public class StartTests
{
	[Fact]
	public void FirstLaunchSavesLevelOneAndEmptyStarsAndEscapeQuits()
	{
		Game g = new Game();
		Assert.Equal("1", File.ReadAllText(Path.Combine(g.Data, "TumpLevel.txt")));
		// Each of the 99 per-level star files starts as "0 0".
		for (int level = 1; level <= 99; level++)
			Assert.Equal("0 0", File.ReadAllText(Path.Combine(g.Data, "StarJson" + level + ".txt")));
		g.Player.Key(KeyCode.Escape);
		Assert.True(Engine.Quitted);
	}

	[Fact]
	public void IntroFillsTheGridAndShowsTitleAndInfoButton()
	{
		Game g = new Game();
		// Four seconds lets the intro build its grid before anything is checked.
		g.Player.Wait(4);
		MatrixBuilder matrix = Game.Find<MatrixBuilder>("Matrix");
		DotIntroBehavior[] dots = Game.Kids<DotIntroBehavior>("Intro").Where(d => d.name.StartsWith("Dot")).ToArray();
		// Each dot owns a distinct coordinate pair, 35 in all, and its name joins the two digits,
		// so Dot54 has myX 5 and myY 4.
		Assert.Equal(35, dots.Select(d => (d.myX, d.myY)).Distinct().Count());
		Assert.All(dots, d => Assert.Equal("Dot" + d.myX + d.myY, d.name));
		Assert.All(dots, d => Assert.Equal(matrix.MatrixPositions[d.myX, d.myY], d.guiTexture.pixelInset));
		Assert.Equal("TU", Game.Find<GUITexture>("Dot03").texture.name);
		Assert.Equal("MP", Game.Find<GUITexture>("Dot04").texture.name);
		// The info button takes the slot of Dot54.
		Assert.Equal(Game.Find<GUITexture>("Dot54").pixelInset, Game.Find<GUITexture>("Info(Clone)").pixelInset);
	}

	[Fact]
	public void Dot32StartsMoodMusicThenTutorialAtLevelOneOrLevelScreenAbove()
	{
		Game g = new Game();
		g.Player.Wait(4);
		// A tap at (5, 5) misses Dot32, so the intro stays and the mood music does not start.
		g.Player.Tap(5, 5);
		g.Player.Wait(1);
		Assert.NotNull(GameObject.Find("Intro"));
		Assert.DoesNotContain("play MoodSound", g.Output);
		g.Player.Tap("Dot32");
		g.Player.Wait(1);
		Assert.Contains("play MoodSound", g.Output);
		Assert.Null(GameObject.Find("Intro"));
		Assert.NotNull(Game.Find<TutorialScript>("Tutorial"));

		// With level 5 saved, the tutorial is skipped and the level screen shows that number.
		g = new Game(level: 5);
		g.PastIntro();
		Assert.Null(GameObject.Find("Tutorial"));
		Assert.Equal("5", Game.Find<GUIText>("LevelNumber").text);
	}

	[Fact]
	public void InfoScreenOpensItsLinkClosesBackToIntroAndPlaysTheSwipeTutorial()
	{
		Game g = new Game();
		g.Player.Wait(4);
		// Tap reports whether the named object was hit. The info screen replaces the intro only
		// after two taps and three seconds.
		Assert.True(g.Player.Tap("Info(Clone)"));
		g.Player.Tap("Info(Clone)");
		g.Player.Wait(3);
		Assert.Null(GameObject.Find("Intro"));
		Assert.NotNull(GameObject.Find("Schermata Info"));
		Assert.DoesNotContain("exception", g.Output);
		float y = Game.Find<GUITexture>("MiroMex").pixelInset.y;
		g.Player.Wait(0.5f);
		// The same y half a second later shows that MiroMex has stopped moving.
		Assert.Equal(y, Game.Find<GUITexture>("MiroMex").pixelInset.y);
		g.Player.Tap("PlayTumpDotCom");
		Assert.Contains("open http://www.game-site.example/", g.Output);
		g.Player.Tap("icona_chiudi_schermata");
		g.Player.Wait(2);
		Assert.Null(GameObject.Find("Schermata Info"));
		Assert.NotNull(GameObject.Find("Intro"));

		g.ToSwipeTutorial();
		Assert.Null(GameObject.Find("Schermata Info"));
		Assert.NotNull(Game.Find<SwipeTutorial>("Tutorial"));
	}

	[Fact]
	public void ScriptedTutorialLeadsTheHandToTheBubblesWithTheirTonesThenATapOpensTheLevelScreen()
	{
		Game g = new Game();
		g.PastIntro();
		g.Player.Wait(6);
		GUITexture hand = Game.Find<GUITexture>("ETHand");
		TutorialScript tutorial = Game.Find<TutorialScript>("Tutorial");
		foreach (var (bubble, tone) in new[] { (tutorial.dot2, "tone01"), (tutorial.dot3, "tone02") })
		{
			// heard counts the earlier plays of this tone. The extra second adds none, so the tone
			// comes only after the tap sends the hand to the bubble.
			int heard = g.Lines("play " + tone);
			g.Player.Wait(1);
			Assert.Equal(heard, g.Lines("play " + tone));
			g.Player.Tap(10, 10);
			g.Player.Wait(0.5f);
			// The fingertip point, 8% of the hand's width and 97% of its height from its corner,
			// lands on the bubble within two decimals.
			Assert.Equal(bubble.guiTexture.pixelInset.x, hand.pixelInset.x + hand.pixelInset.width * 0.08f, 2);
			Assert.Equal(bubble.guiTexture.pixelInset.y, hand.pixelInset.y + hand.pixelInset.height * 0.97f, 2);
			Assert.Equal(heard + 1, g.Lines("play " + tone));
			g.Player.Wait(2);
		}
		// The hand reaches the third bubble by itself, then leaves the screen.
		g.Player.Wait(1);
		Assert.True(g.Lines("play tone03") >= 2);
		// A y below -1000 puts the hand off screen.
		Assert.True(hand.pixelInset.y < -1000);
		Assert.Null(GameObject.Find("Level Screen"));
		g.Player.Tap(10, 10);
		g.Player.Wait(1);
		Assert.Null(GameObject.Find("Tutorial"));
		Assert.Equal("1", Game.Find<GUIText>("LevelNumber").text);
	}

	[Fact]
	public void SwipesMoveThePagesOneStepAndALeftSwipePastTheLastOpensTheLevelScreen()
	{
		Game g = new Game();
		g.ToSwipeTutorial();
		SwipeTutorial swipe = Game.Find<SwipeTutorial>("Tutorial");
		// Swipe(dx) drags across x 320 at y 480, so Swipe(300) runs from 170 to 470. It then waits
		// half a second for the pages to settle.
		void Swipe(float dx) { g.Player.Drag(320 - dx / 2, 480, 320 + dx / 2, 480); g.Player.Wait(0.5f); }
		Swipe(300);
		// A right swipe on the first page cannot move back, so Frame1 stays at 0. A left swipe
		// moves it one step, to -1.
		Assert.Equal(0f, swipe.Frame1.transform.position.x);
		Swipe(-300);
		Assert.Equal(-1f, swipe.Frame1.transform.position.x, 3);
		// A short tap leaves the next swipe to be measured from its own start.
		g.Player.Tap(600, 480);
		Swipe(300);
		Assert.Equal(0f, swipe.Frame1.transform.position.x, 3);
		Swipe(300);
		Assert.Equal(0f, swipe.Frame1.transform.position.x, 3);
		// Four left swipes bring Frame5 to 0. The next left swipe goes past the last page.
		for (int page = 1; page < 5; page++)
			Swipe(-300);
		Assert.Equal(0f, swipe.Frame5.transform.position.x, 3);
		Assert.Null(GameObject.Find("Level Screen"));
		Swipe(-300);
		Assert.Null(GameObject.Find("Tutorial"));
		Assert.NotNull(GameObject.Find("Level Screen"));
	}
}
