using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Level selection, top bar, settings, refresh and the level screen's mood music, played by taps.</summary>
public class JobsMenuTests
{
	static Game AtLevelScreen(int level = 3)
	{
		var g = new Game(level);
		g.PastIntro();
		return g;
	}

	/// <summary>Slides the top bar down with the menu circle, then taps one of its icons.</summary>
	static void OpenFromBar(Game g, string icon)
	{
		g.Player.Tap("CerchiettoMenu");
		g.Player.Wait(0.5f);
		Assert.True(g.Player.Tap(icon));
		g.Player.Wait(1.5f);
	}

	static Rect RectOf(string name) => Game.Find<GUITexture>(name).GetScreenRect();

	[Fact]
	public void LevelSelection_ShowsReachedLevelsWithStars_LocksTheRest_OpensOnlyReachedOnes()
	{
		var g = AtLevelScreen();
		// Stores two stars for level 2, so its first two star sprites take the half colour and the
		// third does not.
		File.WriteAllText(Path.Combine(g.Data, "StarJson2.txt"), "2 300");
		OpenFromBar(g, "Icona_livelli");
		// One child per level, 1 to 99.
		Assert.Equal(99, GameObject.Find("LevelInterface").transform.childCount);
		Color c = Game.Find<Colors>("ColorController").GetColorForLevel(2);
		// The level colour counts 0 to 255 per channel, and the tile shows it at half strength on
		// 0 to 1, so a channel of 255 gives 0.5.
		Color half = new Color(c.r / 510, c.g / 510, c.b / 510, 1);
		Assert.Equal(half, Game.Find<GUITexture>("Livello2").color);
		GUIText number = GameObject.Find("Livello2").GetComponentInChildren<GUIText>();
		Assert.Equal("2", number.text);
		Assert.Equal(new[] { true, true, false }, number.transform.Cast<Transform>().Select(s => s.guiTexture.color == half));
		// The game starts at level 3 here, so level 4 is beyond the reached level and carries only
		// a padlock.
		Assert.Equal("Lucchetto", GameObject.Find("Livello4").transform.Cast<Transform>().Single().name);

		// A tap on a locked level must leave the selection open and throw nothing.
		g.Player.Tap("Livello4");
		g.Player.Wait(1.5f);
		Assert.Null(GameObject.Find("Level Screen"));
		Assert.NotNull(GameObject.Find("LevelInterface"));
		Assert.DoesNotContain("exception", g.Output);

		g.Player.Tap("Livello2");
		g.Player.Wait(1.5f);
		Assert.Null(GameObject.Find("LevelInterface"));
		Assert.Equal("2", Game.Find<GUIText>("LevelNumber").text);
	}

	[Fact]
	public void LevelSelection_DragsScrollDownUntilLevel99IsOnScreen()
	{
		var g = AtLevelScreen();
		OpenFromBar(g, "Icona_livelli");
		Assert.True(RectOf("Livello99").y < 0);
		// Eight drags of 800 pixels, each given a second to settle, bring the bottom of the list
		// into view.
		for (int i = 0; i < 8; i++)
		{
			g.Player.Drag(320, 100, 320, 900);
			g.Player.Wait(1);
		}
		Rect last = RectOf("Livello99"), padlock = GameObject.Find("Livello99").transform.Cast<Transform>().Single().guiTexture.GetScreenRect();
		// 960 is the stub's screen height, so the whole tile must be on screen.
		Assert.InRange(last.y, 0, 960 - last.height);
		Assert.InRange(padlock.y + padlock.height / 2, last.y, last.y + last.height);
	}

	[Fact]
	public void TopBar_CircleSlidesBarDownAndUp_AudioIconMutesAndUnmutes_LevelsIconOpensSelection()
	{
		var g = AtLevelScreen();
		GUITexture bar = Game.Find<GUITexture>("TopBar"), menu = Game.Find<GUITexture>("CerchiettoMenu"), audio = Game.Find<GUITexture>("sound_on");
		g.Player.Tap("CerchiettoMenu");
		g.Player.Wait(0.5f);
		// Slid down, the bar's inset y drops from the 960 screen height to 840.
		Assert.Equal((840f, "MenuClose"), (bar.pixelInset.y, menu.texture.name));
		g.Player.Tap("sound_on");
		Assert.Equal((0f, "AudioOff"), (AudioListener.volume, audio.texture.name));
		g.Player.Tap("sound_on");
		// Unmuting sets the volume to 0.5, not back to the starting 1.
		Assert.Equal((0.5f, "AudioOn"), (AudioListener.volume, audio.texture.name));
		g.Player.Tap("CerchiettoMenu");
		g.Player.Wait(0.5f);
		Assert.Equal((960f, "MenuOpen"), (bar.pixelInset.y, menu.texture.name));
		Assert.Contains("play TendinaSu", g.Output);

		OpenFromBar(g, "Icona_livelli");
		Assert.NotNull(GameObject.Find("LevelInterface"));
		Assert.Null(GameObject.Find("Level Screen"));
	}

	[Fact]
	public void Settings_IconsSlideIn_StoreIconsOpenPages_CloseSlidesOutAndGivesBarBack()
	{
		var g = AtLevelScreen();
		OpenFromBar(g, "Configurazioni");
		Assert.True(Game.Find<topBarController>("TopBar").ConfOpen);
		foreach (string icon in new[] { "icona_connect_FB", "icona_more_apps", "icona_remove_ads", "icona_play_tutorial" })
			Assert.Equal(160, RectOf(icon).x);
		g.Player.Tap("icona_more_apps");
		g.Player.Tap("icona_remove_ads");
		Assert.Contains("open https://play.google.com/store/apps/developer?id=", g.Output);
		Assert.Contains("open https://play.google.com/store/apps/details?id=com.examplestudio.tump", g.Output);

		g.Player.Tap("icona_chiudi_schermata");
		// A quarter second is enough for the icons to leave the screen to the left. The menu
		// object goes only after a further half second.
		g.Player.Wait(0.25f);
		Assert.True(RectOf("icona_more_apps").x + RectOf("icona_more_apps").width < 0);
		g.Player.Wait(0.5f);
		Assert.Null(GameObject.Find("ConfigurationMenu"));
		Assert.True(Game.Find<GUITexture>("cerchioLivello").enabled);
		g.Player.Tap("CerchiettoMenu");
		g.Player.Wait(0.5f);
		Assert.Equal(960f, RectOf("TopBar").y);
	}

	[Fact]
	public void Settings_TutorialIconOpensSwipeTutorialInPlaceOfLevelScreen()
	{
		var g = AtLevelScreen();
		OpenFromBar(g, "Configurazioni");
		g.Player.Tap("icona_play_tutorial");
		g.Player.Wait(1.5f);
		Assert.NotNull(Game.Find<SwipeTutorial>("Tutorial"));
		Assert.Null(GameObject.Find("Level Screen"));
		Assert.Null(GameObject.Find("ConfigurationMenu"));
	}

	[Fact]
	public void Refresh_AfterALostGame_StartsANewSequenceInsteadOfTheRepeat()
	{
		var g = AtLevelScreen(2);
		g.Player.Tap("cerchioLivello");
		// One wrong tap loses the game, and the end window then offers the repeat icon.
		g.TapLit(false);
		g.Player.Wait(4);
		Assert.True(g.Player.Tap("Icona_repeat_july"));
		g.Player.Wait(1);
		var played = g.Engine_.ColorListOriginal.ToList();

		Assert.True(g.Player.Tap("Refresh"));
		g.Player.Wait(5);
		Assert.NotNull(GameObject.Find("Game"));
		// Level 2 plays three colours, so a new sequence has the same length and is told apart
		// only by its colours.
		Assert.Equal(3, g.Engine_.ColorListOriginal.Count);
		Assert.NotEqual(played, g.Engine_.ColorListOriginal);
	}

	[Fact]
	public void LevelScreen_WithoutMoodMusic_CircleTapStillStartsTheSequence()
	{
		var g = new Game();
		g.ToSwipeTutorial();
		for (int i = 0; i < 8 && GameObject.Find("Level Screen") == null; i++)
		{
			g.Player.Drag(500, 480, 100, 480);
			g.Player.Wait(0.5f);
		}
		Assert.Null(GameObject.Find("Mood"));
		Assert.True(g.Player.Tap("cerchioLivello"));
		g.Player.Wait(2.5f);
		Assert.NotNull(GameObject.Find("Sequencer"));
		Assert.DoesNotContain("exception", g.Output);
	}
}
