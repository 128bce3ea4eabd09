/*
 * Drives the ad and social sign-in stubs through the game's own screens and judges each outcome by
 * the lines the stubs print. OnGUI buttons are tapped by the texture they show in the last drawn
 * frame. OpenConnect and OpenShare first bring the game to the connect and share dialogs. Failures
 * are set in the stubs' static fields just before the tap that triggers them.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class SocialTests
{
	/// <summary>
	/// Escaped so the text matches literally.
	/// </summary>
	static int Count(Game g, string text) => Regex.Matches(g.Output, Regex.Escape(text)).Count;

	/// <summary>Taps the centre of the one OnGUI button of last frame that shows this texture.</summary>
	static void TapButton(Game g, string texture)
	{
		// Single fails when no button, or more than one, shows that texture.
		g.Player.Tap(Engine.GuiButtons.Single(b => b.texture.name == texture).rect);
		g.Player.Wait(0.2f);
	}

	/// <summary>Level screen, menu circle, settings icon, connect icon: the connect dialog shows.</summary>
	static Game OpenConnect()
	{
		Game g = new Game(level: 2);
		g.PastIntro();
		Assert.True(g.Player.Tap("CerchiettoMenu"));
		g.Player.Wait(1);
		Assert.True(g.Player.Tap("Configurazioni"));
		g.Player.Wait(1);
		Assert.True(g.Player.Tap("icona_connect_FB"));
		g.Player.Wait(0.2f);
		Assert.NotNull(GameObject.Find("FaceBookDialog"));
		Assert.Equal("connectAsk", Engine.GuiWindows.Single().texture.name);
		return g;
	}

	/// <summary>Wins level 2 and taps the share icon of the end window: the share dialog asks.</summary>
	static Game OpenShare()
	{
		Game g = new Game(level: 2);
		g.PastIntro();
		Assert.True(g.Player.Tap("cerchioLivello"));
		g.Player.Wait(5);
		g.TapLit(true); g.TapLit(true); g.TapLit(true);
		g.Player.Wait(1);
		// A tap at the screen centre after the win, then two seconds, brings up the end window
		// with its share icon.
		g.Player.Tap(Screen.width / 2f, Screen.height / 2f);
		g.Player.Wait(2);
		Assert.True(g.Player.Tap("Icona_condivisione_july"));
		g.Player.Wait(0.2f);
		Assert.Equal("sureToPublish", Panel());
		// The end window takes no taps while the share panel is asking.
		Assert.False(EndWindow().clickable);
		return g;
	}

	static string Panel() => Game.Find<GUITexture>("FaceBookPostDialog(Clone)")?.texture.name;
	static EndWindowController EndWindow() => Game.Find<EndWindowController>("EndGameWindow(Clone)");

	[Fact]
	public void Ads_AtStartInitialiseAndAskForABottomSmartBanner()
	{
		Game g = new Game();
		g.Player.Wait(0.1f);
		Assert.Contains("ads init", g.Output);
		Assert.Contains("ads banner smartBanner BottomLeft", g.Output);
	}

	[Fact]
	public void Connect_NoClosesTheDialogAndThePanelTakesTapsAgain()
	{
		Game g = OpenConnect();
		TapButton(g, "no");
		Assert.Null(GameObject.Find("FaceBookDialog"));
		Assert.True(Game.Find<ConfigurationController>("ConfigurationMenu").isclickable);
		Assert.True(g.Player.Tap("icona_connect_FB"));
		g.Player.Wait(0.2f);
		Assert.NotNull(GameObject.Find("FaceBookDialog"));
		// Declining never starts a login.
		Assert.DoesNotContain("social login email", g.Output);
	}

	[Fact]
	public void Connect_YesLogsInFinishesClosesAndTheNextLaunchLogsInByItself()
	{
		Game g = OpenConnect();
		Texture finished = Game.Find<FaceBookDialog>("FaceBookDialog").windowTextureFinished;
		TapButton(g, "yes");
		Assert.Contains("social login email,user_birthday", g.Output);
		Assert.Same(finished, Engine.GuiWindows.Single().texture);
		// The finished window has one button, which closes the dialog.
		TapButton(g, Engine.GuiButtons.Single().texture.name);
		Assert.Null(GameObject.Find("FaceBookDialog"));
		Assert.True(Game.Find<ConfigurationController>("ConfigurationMenu").isclickable);
		Assert.True(File.Exists(Path.Combine(g.Data, "FB.txt")));

		Game next = new Game(data: g.Data);
		// FB.txt from the first game makes the relaunch log in by itself, between 2.6 and 2.8 s
		// after launch.
		next.Player.Wait(2.6f);
		Assert.DoesNotContain("social login email", next.Output);
		next.Player.Wait(0.2f);
		Assert.Contains("social login email,user_birthday", next.Output);
		Assert.DoesNotContain("exception", g.Output + next.Output);
	}

	[Fact]
	public void Share_FirstOkAsksPublishPermissionPostsScoreAndLevelAndItsOkGivesTapsBack()
	{
		Game g = OpenShare();
		int score = Game.Find<PunteggioHandler>("Punteggio").punteggioValue;
		TapButton(g, "ok");
		// Publish permission is asked for before the post, whose text carries the score and level.
		Assert.Matches($"(?s)social reauthorize publish_actions.*social post \"I just made {score} points on Level 2\"", g.Output);
		Assert.Equal("alright", Panel());
		TapButton(g, "ok");
		Assert.Null(Panel());
		Assert.True(EndWindow().clickable);

		Assert.True(g.Player.Tap("Icona_condivisione_july"));
		g.Player.Wait(0.2f);
		TapButton(g, "ok");
		// The second share posts again without asking for permission once more, since the stub's
		// session now lists it.
		Assert.Equal(1, Count(g, "social reauthorize"));
		Assert.Equal(2, Count(g, "social post"));
		Assert.Equal("alright", Panel());
		Assert.DoesNotContain("exception", g.Output);
	}

	[Fact]
	public void Share_FailedPermissionOrPostShowsTheFailurePanel()
	{
		Game g = OpenShare();
		// The stub clears this after one use, so it fails only the next reauthorization.
		FacebookAndroid.failNextReauthorization = "denied";
		TapButton(g, "ok");
		Assert.Equal("alWrong", Panel());
		TapButton(g, "ok");
		Assert.True(g.Player.Tap("Icona_condivisione_july"));
		g.Player.Wait(0.2f);
		Facebook.failNextPost = "network down";
		TapButton(g, "ok");
		// A refused permission posts nothing, so the one post counted is the failed second one.
		Assert.Equal(1, Count(g, "social post"));
		Assert.Equal("alWrong", Panel());
		Assert.DoesNotContain("exception", g.Output);
	}

	[Fact]
	public void Share_CancelPostsNothingAndGivesTheEndWindowItsTapsBack()
	{
		Game g = OpenShare();
		TapButton(g, "cancel");
		Assert.Null(Panel());
		Assert.True(EndWindow().clickable);
		Assert.DoesNotContain("social post", g.Output);
	}
}
