/*
 * Builds the scene the scripts expect, in code, while the engine is still loading. During loading,
 * AddComponent defers every Awake until Engine.Load, so fields set after it are already in place
 * when Awake runs. Most roots go through Prefab, which takes them and their descendants out of the
 * scene; scripts reach them only through the fields that point at them, and clone them with
 * Instantiate. The roots created from Matrix onward stay in the scene and wake on load, in
 * creation order, with GameMaster last. GUI objects are placed by pixelInset alone, because Node
 * zeroes their scale.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds in code the scene roots and prefabs that the scripts expect, wired as
/// the engine's scene would wire them. Art is a blank placeholder: a named texture with a size, a
/// named font, a named clip with a length.
/// </summary>
public static class Scene
{
	/// <summary>
	/// W and H read Screen at each call, so Build must run after Engine.Reset has set the screen
	/// size.
	/// </summary>
	static int W => Screen.width;
	static int H => Screen.height;

	/// <summary>
	/// Placeholder art is 64 by 64 unless a size is given; only its name and size show up in
	/// output.
	/// </summary>
	static Texture2D Art(string name, int width = 64, int height = 64) => new Texture2D(width, height) { name = name };

	/// <summary>A GUI object: localScale (0, 0, 1), so that its screen rect is its pixelInset.</summary>
	static GameObject Node(string name, GameObject parent = null)
	{
		GameObject node = new GameObject(name);
		// GUIElement.Place adds localScale times the screen size to the rect's width and height.
		// With a zero scale, an inset of (0, 0, 100, 100) stays 100 by 100. With the default scale
		// of 1 on a 640 by 960 screen, it would grow to 740 by 1060.
		node.transform.localScale = new Vector3(0, 0, 1);
		if (parent != null)
			node.transform.parent = parent.transform;
		return node;
	}

	static GUITexture Picture(string name, GameObject parent, Rect inset, Texture texture = null)
	{
		GUITexture picture = Node(name, parent).AddComponent<GUITexture>();
		picture.pixelInset = inset;
		// With no texture given, the picture gets a placeholder named after the object itself.
		picture.texture = texture ?? Art(name);
		return picture;
	}

	static GUIText Text(string name, GameObject parent, string text, Vector2 at, int size, Color color)
	{
		GUIText label = Node(name, parent).AddComponent<GUIText>();
		label.text = text;
		label.pixelOffset = at;
		label.fontSize = size;
		label.color = color;
		label.font = new Font("font");
		label.anchor = TextAnchor.MiddleCenter;
		label.alignment = TextAlignment.Center;
		return label;
	}

	static GameObject Prefab(GameObject root)
	{
		// MakePrefab removes the root and its descendants from the object and behaviour lists, so
		// GameObject.Find no longer sees them and no callbacks reach them. The root is returned so
		// that a call can be chained, as for Loader.
		Engine.MakePrefab(root);
		return root;
	}

	public static void Build()
	{
		Rect icon = new Rect(0, 0, 100, 100);
		Color hidden = new Color(0, 0, 0, 0);

		// The label starts empty with font size 0. On a 640 by 960 screen it sits at (320, 720).
		GameObject complimenti = Text("Complimenti", null, "", new Vector2(W / 2f, H * 0.75f), 0, Color.white).gameObject;
		complimenti.AddComponent<ComplimentiScript>();
		Prefab(complimenti);

		GameObject levels = Node("LevelInterface");
		LevelInterface levelInterface = levels.AddComponent<LevelInterface>();
		levelInterface.fullCircle = Art("fullCircle");
		levelInterface.emptyCircle = Art("emptyCircle");
		levelInterface.curtainTexture = Art("curtain");
		levelInterface.levelNumberFont = new Font("levelNumber");
		levelInterface.levelFont = new Font("levelTitle");
		levelInterface.lucchetto = Art("lucchetto");
		levelInterface.StellinaText = Art("stellina");
		Prefab(levels);

		GameObject swipe = Node("SwipeTutorial");
		SwipeTutorial swipeTutorial = swipe.AddComponent<SwipeTutorial>();
		// This yields Frame1 to Frame5, each 100 by 100 at the origin and parented to the tutorial
		// root.
		GUITexture[] frames = Enumerable.Range(1, 5).Select(i => Picture("Frame" + i, swipe, icon)).ToArray();
		foreach (GUITexture frame in frames)
			frame.gameObject.AddComponent<TutorialPositioning>();
		swipeTutorial.Frame1 = frames[0];
		swipeTutorial.Frame2 = frames[1];
		swipeTutorial.Frame3 = frames[2];
		swipeTutorial.Frame4 = frames[3];
		swipeTutorial.Frame5 = frames[4];
		Prefab(swipe);

		GameObject connect = Node("FaceBookDialog");
		FaceBookDialog faceBookDialog = connect.AddComponent<FaceBookDialog>();
		faceBookDialog.font = new Font("dialog");
		faceBookDialog.windowTexture = Art("connectAsk", 500, 400);
		faceBookDialog.windowTextureFinished = Art("connectDone", 500, 400);
		faceBookDialog.yesButton = Art("yes");
		faceBookDialog.noButton = Art("no");
		Prefab(connect);

		GameObject config = Node("Config");
		ConfigurationController configuration = config.AddComponent<ConfigurationController>();
		// Prefabs point at other prefabs here. Instantiate's Remap keeps references to objects
		// outside the copied tree, so a clone of Config still points at the SwipeTutorial and
		// FaceBookDialog prefabs themselves.
		configuration.TutorialPrefab = swipe;
		configuration.faceBook = connect;
		foreach (string name in new[] { "icona_connect_FB", "icona_more_apps", "icona_remove_ads", "icona_play_tutorial", "icona_chiudi_schermata", "TU", "MP" })
			Picture(name, config, icon);
		Prefab(config);

		// This is centred for its 64 by 64 size: on 640 by 960 the rect is (288, 448, 64, 64). It
		// is turned into a prefab at once, so postDialog.loader refers to the prefab.
		GameObject loader = Prefab(Picture("Loader", null, new Rect(W / 2f - 32, H / 2f - 32, 64, 64)).gameObject);

		GameObject share = Node("FaceBookPostDialog");
		// Copy carries this position over to each clone. Place reads only x and y, as fractions of
		// the screen size; z is never read there.
		share.transform.position = new Vector3(0.5f, 0.5f, 30);
		FacebookPostDialog postDialog = share.AddComponent<FacebookPostDialog>();
		postDialog.sureToPublish = Art("sureToPublish", 500, 400);
		postDialog.publishing = Art("publishing", 500, 400);
		postDialog.alright = Art("alright", 500, 400);
		postDialog.alWrong = Art("alWrong", 500, 400);
		postDialog.okButton = Art("ok");
		postDialog.cancelButton = Art("cancel");
		postDialog.loader = loader;
		Prefab(share);

		GameObject end = Node("EndGameWindow");
		EndWindowController endWindow = end.AddComponent<EndWindowController>();
		endWindow.stellaPiena = Art("stellaPiena");
		endWindow.stellaVuota = Art("stellaVuota");
		endWindow.TextureIconaAvanti = Art("iconaAvanti");
		endWindow.TextureIconaChangeSeq = Art("iconaChangeSeq");
		endWindow.titleFont = new Font("title");
		endWindow.scoreFont = new Font("score");
		endWindow.LevelInterfacePrefab = levels;
		endWindow.condividiTexture = Art("condividi");
		endWindow.FBDialog = share;
		foreach (string name in new[] { "Ombra", "Cerchio_grande_new", "Icona_condivisione_july", "Icona_stella_tump1", "Icona_stella_tump2", "Icona_stella_tump3", "Icona_livelli_2", "Icona_repeat_july", "icona_lost_game" })
			Picture(name, end, icon);
		// This picture shares the very texture object held in the TextureIconaAvanti field.
		Picture("iconaAvantiJuly", end, icon, endWindow.TextureIconaAvanti);
		Prefab(end);

		GameObject gameDot = Picture("GameDot", null, icon, Art("dot")).gameObject;
		// An alpha of 0 keeps the dot out of Player.Show until a script gives it a visible colour.
		gameDot.guiTexture.color = hidden;
		DotBehaviour dotBehaviour = gameDot.AddComponent<DotBehaviour>();
		dotBehaviour.speed = 0.05f;
		dotBehaviour.highlightedTime = 1.5f;
		dotBehaviour.emptyCirlce = Art("emptyCircle");
		Prefab(gameDot);

		GameObject game = Node("Game");
		GameController gameController = game.AddComponent<GameController>();
		gameController.dot = gameDot;
		gameController.EndView = end;
		gameController.lightUpTime = 2f;
		gameController.dotContemporanei = 2;
		Prefab(game);

		GameObject sequencer = Node("Sequencer");
		Picture("SequencerDot", sequencer, icon, Art("dot")).gameObject.AddComponent<SequencerDotScript>();
		Prefab(sequencer);

		GameObject levelScreen = Node("LevelScreen");
		// LevelNumber and the pulsing circle are parented to this circle rather than to the root,
		// so moving the circle through its transform moves them too.
		GUITexture circle = Picture("cerchioLivello", levelScreen, new Rect(0, 0, 200, 200), Art("cerchio"));
		LevelSelfCentering centering = circle.gameObject.AddComponent<LevelSelfCentering>();
		centering.LevelNumber = Text("LevelNumber", circle.gameObject, "", new Vector2(W / 2f, H / 2f), 80, Color.white);
		GUITexture pulse = Picture("cerchioLivelloPulsante", circle.gameObject, new Rect(0, 0, 240, 240), Art("cerchio"));
		pulse.color = new Color(0.5f, 0.5f, 0.5f, 0.1f);
		centering.son = pulse.gameObject.AddComponent<LevelPulsatingCentering>();
		pulse.gameObject.AddComponent<Animator>();
		pulse.gameObject.AddComponent<levelScreenSound>();
		// The inset starts at y = H. Screen rects have y pointing up, so on 960 pixels the bar
		// occupies 960 to 1080, entirely above the visible screen.
		topBarController bar = Picture("TopBar", levelScreen, new Rect(0, H, W, 120), Art("topBar")).gameObject.AddComponent<topBarController>();
		bar.MenuClose = Art("MenuClose");
		bar.MenuOpen = Art("MenuOpen");
		bar.AudioOn = Art("AudioOn");
		bar.AudioOff = Art("AudioOff");
		bar.TumpIcon = Art("TumpIcon");
		bar.LevelInterfacePrefab = levels;
		bar.Config = config;
		Picture("CerchiettoMenu", levelScreen, icon, bar.MenuOpen);
		Picture("Configurazioni", levelScreen, icon, Art("settings"));
		Picture("Icona_livelli", levelScreen, icon, Art("levels"));
		Picture("sound_on", levelScreen, icon, bar.AudioOn);
		// This is centred horizontally: on 640 pixels wide the rect is (280, 60, 80, 80).
		Picture("Refresh", levelScreen, new Rect(W / 2f - 40, 60, 80, 80), Art("refresh")).gameObject.AddComponent<RefreshSequence>();
		Prefab(levelScreen);

		GameObject info = Node("SchermataInfo");
		info.AddComponent<InfoViewController>();
		foreach (var (name, inset) in new[] { ("icona_tump_colori", icon), ("TumpNewGame", new Rect(0, 0, 400, 100)), ("icona_miromex_azzur", icon), ("PlayTumpDotCom", new Rect(0, 0, 300, 50)), ("icona_chiudi_schermata", new Rect(0, 0, 64, 64)), ("PlayTutorial", icon), ("MiroMex", new Rect(0, 0, 640, 100)), ("MoreGames", icon), ("RemoveAds", icon) })
			Picture(name, info, inset).gameObject.AddComponent<Animator>();
		// These Find calls have to come before Prefab(info), because Find only sees objects still
		// in the scene. For the same reason, the icona_chiudi_schermata under Config, already a
		// prefab, cannot be matched by mistake.
		GameObject.Find("PlayTutorial").AddComponent<PlayTutorial>().TutorialPrefab = swipe;
		GameObject.Find("MiroMex").AddComponent<Animation>();
		GameObject.Find("MoreGames").AddComponent<MoreGames>();
		GameObject.Find("RemoveAds").AddComponent<RemoveAds>();
		Prefab(info);

		GameObject infoButton = Picture("Info", null, icon).gameObject;
		infoButton.AddComponent<InfoController>().SchermataInfo = info;
		Prefab(infoButton);

		GameObject introDot = Picture("IntroDot", null, icon, Art("dot")).gameObject;
		introDot.guiTexture.color = hidden;
		introDot.AddComponent<DotIntroBehavior>().speed = 0.05f;
		Prefab(introDot);

		GameObject tutorial = Node("Tutorial");
		TutorialScript script = tutorial.AddComponent<TutorialScript>();
		// default places each sentence at (0, 0). A hidden colour keeps every sentence out of Show
		// until the tutorial fades it in.
		script.FirstSentence = Text("FirstSentence", tutorial, "Remember the colours", default, 30, hidden);
		script.SecondSentence = Text("SecondSentence", tutorial, "and the sounds", default, 30, hidden);
		script.ThirdSentence = Text("ThirdSentence", tutorial, "in the order they come", default, 30, hidden);
		script.FourthSentence = Text("FourthSentence", tutorial, "then find them", default, 30, hidden);
		script.TapiIt = Text("TapIt", tutorial, "Tap the first one", default, 30, hidden);
		script.popping = Text("Popping", tutorial, "then the next", default, 30, hidden);
		script.rightorder = Text("RightOrder", tutorial, "in the right order", default, 30, hidden);
		script.Enjoy = Text("Enjoy", tutorial, "Enjoy!", default, 30, hidden);
		script.dot = Picture("TutorialDot", tutorial, icon, Art("dot"));
		// These are thirteen pairs, one per bubble, giving myX then myY. Bubble 1 gets (1, 0) and
		// bubble 13 gets (4, 0).
		int[,] cells = { { 1, 0 }, { 2, 1 }, { 4, 3 }, { 0, 4 }, { 5, 2 }, { 6, 0 }, { 1, 3 }, { 3, 4 }, { 5, 0 }, { 2, 4 }, { 6, 3 }, { 0, 1 }, { 4, 0 } };
		DotIntroBehavior[] bubbles = new DotIntroBehavior[13];
		for (int i = 0; i < 13; i++)
		{
			bubbles[i] = Picture("TutorialBubble" + (i + 1), tutorial, icon, Art("dot")).gameObject.AddComponent<DotIntroBehavior>();
			bubbles[i].speed = 0.05f;
			bubbles[i].myX = cells[i, 0];
			bubbles[i].myY = cells[i, 1];
			// Engine.Live skips disabled behaviours, so these bubbles get no Start or Update until
			// a script enables them.
			bubbles[i].enabled = false;
			bubbles[i].guiTexture.color = hidden;
			// This fills the fields dot1 to dot13 by name. If TutorialScript lacked one of them,
			// GetField would return null and SetValue would throw.
			typeof(TutorialScript).GetField("dot" + (i + 1)).SetValue(script, bubbles[i]);
		}
		// The hand starts below the bottom edge, at y = -300, with x at 0.6 of the width (384 on
		// 640 pixels).
		Picture("ETHand", tutorial, new Rect(W * 0.6f, -300, 150, 220), Art("hand"));
		Prefab(tutorial);

		GameObject intro = Node("Intro");
		IntroController introController = intro.AddComponent<IntroController>();
		introController.dot = introDot;
		introController.TuText = Art("TU");
		introController.MpText = Art("MP");
		introController.info = infoButton;
		introController.SchermataInfo = info;
		introController.TutorialPrefab = tutorial;
		Prefab(intro);

		// From here on, nothing is turned into a prefab, so each of these objects wakes when the
		// scene loads.
		new GameObject("Matrix").AddComponent<MatrixBuilder>();

		Colors colors = new GameObject("ColorController").AddComponent<Colors>();
		// GetColorForLevel runs before Colors has awoken. Each channel is divided by 255, so a
		// channel of 255 becomes 1. Levels 1 to 15 fill fifteen entries.
		colors.matrixColors = Enumerable.Range(1, 15).Select(level => colors.GetColorForLevel(level))
			.Select(c => new Color(c.r / 255f, c.g / 255f, c.b / 255f, 1f)).ToArray();

		SoundGenerator sound = new GameObject("SoundController").AddComponent<SoundGenerator>();
		foreach (FieldInfo field in typeof(SoundGenerator).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
			field.SetValue(sound, new AudioClip(field.Name, field.Name == "MoodSound" ? 30f : 1f));
		sound.Complimenti = complimenti;
		sound.TapToContinue = Art("TapToContinue", 400, 100);

		Text("Punteggio", null, "0", new Vector2(W / 2f, H * 0.92f), 60, Color.white).gameObject.AddComponent<PunteggioHandler>();

		new GameObject("SocialManager").AddComponent<SocialManager>();

		// The curtain covers the whole screen but starts fully transparent.
		GUITexture curtain = Picture("Curtain", null, new Rect(0, 0, W, H), Art("curtain"));
		curtain.color = hidden;
		curtain.gameObject.AddComponent<Animator>();

		new GameObject("Ads").AddComponent<CallAds>();

		GameObject music = new GameObject("Music");
		AudioSource source = music.AddComponent<AudioSource>();
		source.clip = new AudioClip("Music", 120f);
		source.loop = true;
		music.AddComponent<audioManager>();
		// Play prints "play Music" at time 0.00 before the scene has loaded. Because the source
		// loops, isPlaying then stays true until the clip changes.
		source.Play();

		// GameMaster is created last, so its Awake runs after every other root in the scene has
		// awoken, and it finds its four prefab fields already set.
		GameEngine engine = new GameObject("GameMaster").AddComponent<GameEngine>();
		engine.intro = intro;
		engine.LevelScreenPrefab = levelScreen;
		engine.SequencerPrefab = sequencer;
		engine.TumpGame = game;
	}
}
