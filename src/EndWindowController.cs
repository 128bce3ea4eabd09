/*
 * Drives the end-of-level window. Start looks up the scene's shared objects, lays out the circle,
 * stars, texts and round buttons in pixels derived mostly from the screen width, and hides most of
 * them. Update fades the window in and turns taps into actions. After Start, one of WinWithRecord,
 * WinWithoutRecord or loose must be called to pick the window type, save progress and start a
 * coroutine that reveals the matching elements. Each exit fades out, calls into GameEngine or
 * spawns the level interface, then destroys this object, whose OnDestroy restarts the sound mood
 * unless the application is quitting.
 */
using UnityEngine;
using System.Collections;

public class EndWindowController : MonoBehaviour {

	/// <summary>
	/// Values for WindowType, which stays 0 until a phase method runs; with 0 a tap on the circle
	/// does nothing.
	/// </summary>
	private const int _winWithRec = 1;
	private const int _winWithoutRecord = 2;
	private const int _loose = 3;

	//usato per tenerlo pulito
	private PunteggioHandler punteggio;
	private GameEngine gameEngine;
	private SoundGenerator soundController;
	
	//gestisce i colori
	private Colors colorController;
	
	//Gli oggetti a schermo da aggiornare
	private GUIText livelloTitle;
	private GUITexture stella1;
	private GUITexture stella2;
	private GUITexture stella3;
	private GUIText score;
	private GUIText underScore;
	private GUITexture iconaLivelli;
	private GUITexture iconarefresh;
	private GUITexture iconaAvanti;
	private GUITexture iconaLostGame;
	private GUITexture myTexture;
	private GUITexture ombraScura;
	private GUITexture iconaCondividi;
	
	//utilizzata per cominciare il fade in degli elementi
	private float alpha;
	
	//puo' essere win, winWithRecord o loose, determina gli elementi a schermo
	private int WindowType;
	
	//Risorse visive
	public Texture stellaPiena;
	public Texture stellaVuota;
	public Texture TextureIconaAvanti;
	public Texture TextureIconaChangeSeq;
	public Font titleFont;
	public Font scoreFont;
	public GameObject LevelInterfacePrefab;
	public Texture condividiTexture;
	public GameObject FBDialog;
	
	//taps on the window are ignored while false, as the share dialog and the fade-out exits set it
	public bool clickable = true;
	
	// Use this for initialization
	void Start() {
		clickable = true;
		colorController = GameObject.Find("ColorController").GetComponent<Colors>();
		
		punteggio = GameObject.Find("Punteggio").GetComponent<PunteggioHandler>();
		// The combo counter on the shared score object is reset as soon as this window starts.
		punteggio.combo = 0;
		
		gameEngine = GameObject.Find("GameMaster").GetComponent<GameEngine>();
		soundController = GameObject.Find("SoundController").GetComponent<SoundGenerator>();
		
		iconaCondividi = GameObject.Find("Icona_condivisione_july").GetComponent<GUITexture>();
		
		stella1 = GameObject.Find("Icona_stella_tump1").GetComponent<GUITexture>();
		stella2 = GameObject.Find("Icona_stella_tump2").GetComponent<GUITexture>();
		stella3 = GameObject.Find("Icona_stella_tump3").GetComponent<GUITexture>();
		ombraScura = GameObject.Find("Ombra").GetComponent<GUITexture>();
		iconaLivelli = GameObject.Find("Icona_livelli_2").GetComponent<GUITexture>();
		iconarefresh = GameObject.Find("Icona_repeat_july").GetComponent<GUITexture>();
		iconaAvanti = GameObject.Find("iconaAvantiJuly").GetComponent<GUITexture>();
		myTexture = GameObject.Find("Cerchio_grande_new").GetComponent<GUITexture>();
		iconaLostGame = GameObject.Find("icona_lost_game").GetComponent<GUITexture>();
		
		//Posizioni degli oggetti: il cerchio grande
		myTexture.pixelInset = new Rect(Screen.width*0.14f,Screen.height/2-Screen.width*0.3f,Screen.width*0.72f,Screen.width*0.72f);
		// Each channel of the level colour is scaled by 1/510, and the alpha comes from the field
		// alpha, still 0 here. So the circle, share icon and round buttons start fully transparent
		// and Update fades them in.
		Color mc = colorController.GetColorForLevel(gameEngine.level);
		Color cc = new Color(mc.r*1/510f,mc.g*1/510f,mc.b*1/510f, alpha);
		myTexture.color = cc;
		
		iconaCondividi.color = cc;
		// The share icon is an eighth of the screen width square, centred horizontally, with its
		// bottom at 90% of the screen height.
		iconaCondividi.pixelInset = new Rect(Screen.width*0.5f - Screen.width*1/16f, Screen.height-Screen.height*0.1f, Screen.width*1/8f, Screen.width*1/8f);
		
		//le 3 stelle
		ombraScura.pixelInset = new Rect(Screen.width*0.1f,Screen.height/2-Screen.width*0.4f,Screen.width*0.8f,Screen.width*0.8f);
		
		// Each star is 0.12 of the screen width square (0.8 × 0.15). The first starts 0.28 width
		// from the left, the second is centred and the third ends 0.28 width from the right. All
		// have their bottom 0.06 width above the screen's middle.
		stella1.pixelInset = new Rect(Screen.width*0.8f*0.35f,Screen.height/2+Screen.width*0.8f*0.075f,Screen.width*0.8f*0.15f,Screen.width*0.8f*0.15f);
		stella2.pixelInset = new Rect(Screen.width*0.5f - Screen.width*0.8f*0.15f/2,Screen.height/2+Screen.width*0.8f*0.075f,Screen.width*0.8f*0.15f,Screen.width*0.8f*0.15f);
		stella3.pixelInset = new Rect(Screen.width - Screen.width*0.8f*0.35f-Screen.width*0.8f*0.15f,Screen.height/2+Screen.width*0.8f*0.075f,Screen.width*0.8f*0.15f,Screen.width*0.8f*0.15f);
		
		//i round buttons in basso
		livelloTitle = new GameObject().AddComponent<GUIText>();
		// The three texts are created at runtime and parented to this window, so destroying the
		// window also removes them.
		livelloTitle.gameObject.transform.parent = transform;
		livelloTitle.font = titleFont;
		livelloTitle.fontSize = 50;
		livelloTitle.text = "Livello "+gameEngine.level.ToString();
		livelloTitle.alignment = TextAlignment.Center;
		livelloTitle.anchor = TextAnchor.MiddleCenter;
		livelloTitle.pixelOffset = new Vector2(Screen.width*0.5f,Screen.height*0.65f);
		// A z of 21 sets where these texts fall in the draw order among the other GUI elements.
		livelloTitle.transform.position = new Vector3(0,0,21);
		
		score = new GameObject().AddComponent<GUIText>();
		score.gameObject.transform.parent = transform;
		score.font = scoreFont;
		score.fontSize = 60;
		// These starting texts are never shown: each phase coroutine overwrites a text before
		// enabling it, and loose never enables score.
		score.text = "320";
		score.alignment = TextAlignment.Center;
		score.anchor = TextAnchor.MiddleCenter;
		score.pixelOffset = new Vector2(Screen.width*0.5f,Screen.height*0.485f);
		score.transform.position = new Vector3(0,0,21);
		
		underScore = new GameObject().AddComponent<GUIText>();
		underScore.gameObject.transform.parent = transform;
		underScore.font = titleFont;
		underScore.fontSize = 30;
		underScore.text = "Best Score 400";
		underScore.alignment = TextAlignment.Center;
		underScore.anchor = TextAnchor.MiddleCenter;
		underScore.pixelOffset = new Vector2(Screen.width*0.5f,Screen.height*0.44f);
		underScore.transform.position = new Vector3(0,0,21);
		
		// Each round button is 0.1 of the screen width square, at 20% of the screen height. The
		// left one starts at 0.2 width, the middle one is centred, and the right one ends 0.2
		// width from the right edge.
		iconaLivelli.pixelInset = new Rect(Screen.width*0.2f,Screen.height*0.2f,Screen.width*0.1f,Screen.width*0.1f);
		iconarefresh.pixelInset = new Rect(Screen.width*0.5f - Screen.width*0.1f/2,Screen.height*0.2f,Screen.width*0.1f,Screen.width*0.1f);
		iconaAvanti.pixelInset = new Rect(Screen.width - Screen.width*0.2f-Screen.width*0.1f,Screen.height*0.2f,Screen.width*0.1f,Screen.width*0.1f);

		iconaLivelli.color = cc;
		iconarefresh.color = cc;
		iconaAvanti.color = cc;
		
		iconaLostGame.pixelInset = new Rect(Screen.width*0.5f - Screen.width*0.8f*0.2f/2,Screen.height/2,Screen.width*0.8f*0.2f,Screen.width*0.8f*0.2f);
		
		// Only the circle and the shadow stay enabled; the phase methods switch on what their
		// window type needs.
		iconaLivelli.enabled = false;
		iconarefresh.enabled = false;
		iconaAvanti.enabled = false;
		underScore.enabled = false;
		score.enabled = false;
		livelloTitle.enabled=false;
		stella1.enabled=false;
		stella2.enabled=false;
		stella3.enabled=false;
		iconaLostGame.enabled = false;
		
		iconaCondividi.enabled = false;
	}
	
	// if FADE is < 1, will perform fade-in, then turn on a series of elements and their enumeration depending on which type of screen this is
	void Update() {
		// alpha rises by 0.1 per frame, so the fade-in lasts about ten frames.
		if (alpha < 1) {
			alpha += 0.1f;
			myTexture.color = new Color(myTexture.color.r, myTexture.color.g, myTexture.color.b, alpha);
			ombraScura.color = new Color(ombraScura.color.r, ombraScura.color.g, ombraScura.color.b, alpha);
			
			iconaCondividi.color = new Color(iconaCondividi.color.r, iconaCondividi.color.g, iconaCondividi.color.b, alpha);

		// The round buttons reuse the share icon's RGB, which Start set to the same level colour,
		// and follow the same alpha even while disabled.
		iconaLivelli.color = new Color(iconaCondividi.color.r, iconaCondividi.color.g, iconaCondividi.color.b, alpha);
		iconarefresh.color = new Color(iconaCondividi.color.r, iconaCondividi.color.g, iconaCondividi.color.b, alpha);
		iconaAvanti.color = new Color(iconaCondividi.color.r, iconaCondividi.color.g, iconaCondividi.color.b, alpha);
			
		}
		
		// AvantiLevel, ReplayLevel and CreateLevelInterface clear clickable before their first
		// yield, inside StartCoroutine, so later taps are ignored while they fade.
		if (Input.GetMouseButtonDown(0)&&clickable){

			// On a win, tapping the big circle goes to the next level; on a loss it replays the
			// level.
			if (myTexture.HitTest(Input.mousePosition)) {
				if (WindowType==_winWithRec || WindowType==_winWithoutRecord) {
					StartCoroutine(AvantiLevel());
				} else if (WindowType == _loose) {
					StartCoroutine(ReplayLevel());
				}
			}


			if (iconaLivelli.HitTest(Input.mousePosition)) {
				soundController.CreateAndPlayTouch();
				StartCoroutine(CreateLevelInterface());
			}
			if (iconarefresh.HitTest(Input.mousePosition)) {
				soundController.CreateAndPlayTouch();
				StartCoroutine(ReplayLevel());
			}
			if (iconaCondividi.HitTest(Input.mousePosition)) {
				soundController.CreateAndPlayTouch();
				Instantiate(FBDialog);
				clickable = false;
			}
			if (iconaAvanti.HitTest(Input.mousePosition)) {
				soundController.CreateAndPlayTouch();
				// The right button advances only while its texture is TextureIconaAvanti.
				// LooseEnum swaps in another texture, which makes a tap start
				// RepeatLevelChangingSequence instead.
				if (iconaAvanti.texture == TextureIconaAvanti) {
					StartCoroutine(AvantiLevel());
				} else {
					StartCoroutine(RepeatLevelChangingSequence());
				}
			}
		}
	}

	//fades out all menu elements and loads level interface
	private IEnumerator CreateLevelInterface() {
		clickable = false;
		// This local alpha hides the field. It falls by 0.1 per frame, about ten frames, and only
		// the circle, shadow and share icon are faded.
		float alpha = 1f;
		while(alpha >0){
	   		// Update

			alpha -= 0.1f;
			myTexture.color = new Color(myTexture.color.r, myTexture.color.g, myTexture.color.b, alpha);
			ombraScura.color = new Color(ombraScura.color.r, ombraScura.color.g, ombraScura.color.b, alpha);
			iconaCondividi.color = new Color(iconaCondividi.color.r, iconaCondividi.color.g, iconaCondividi.color.b, alpha);

			// Loop
			yield return false;
		}
		// The renamed instance is called exactly LevelInterface instead of carrying the (Clone)
		// suffix that Instantiate adds.
		GameObject levelInterface = Instantiate(LevelInterfacePrefab) as GameObject;
		levelInterface.name = "LevelInterface";
		// Destroying the window runs OnDestroy, which restarts the sound mood.
		Destroy(gameObject);
	}
	
	//fades out all menu elements and replays the game
	private IEnumerator ReplayLevel() {
		clickable = false;
		float alpha = 1f;
		while(alpha >0){
	   		// Update

			alpha -= 0.1f;
			myTexture.color = new Color(myTexture.color.r, myTexture.color.g, myTexture.color.b, alpha);
			ombraScura.color = new Color(ombraScura.color.r, ombraScura.color.g, ombraScura.color.b, alpha);
			iconaCondividi.color = new Color(iconaCondividi.color.r, iconaCondividi.color.g, iconaCondividi.color.b, alpha);

			// Loop
			yield return false;
		}
		// GameEngine rebuilds the level screen for a replay; the window is destroyed right after.
		gameEngine.CreateLevelScreenandRepeat();
		Destroy(gameObject);
	}
	
	private IEnumerator AvantiLevel() {
		clickable = false;
		float alpha = 1f;
		while(alpha >0){
	   		// Update

			alpha -= 0.1f;
			myTexture.color = new Color(myTexture.color.r, myTexture.color.g, myTexture.color.b, alpha);
			ombraScura.color = new Color(ombraScura.color.r, ombraScura.color.g, ombraScura.color.b, alpha);
			iconaCondividi.color = new Color(iconaCondividi.color.r, iconaCondividi.color.g, iconaCondividi.color.b, alpha);

			// Loop
			yield return false;
		}
		// Same fade-out as ReplayLevel, after which GameEngine.LevelUp moves on to the next level.
		gameEngine.LevelUp();
		Destroy(gameObject);
	}

	//fades out all menu elements and opens the level screen for a new sequence
	private IEnumerator RepeatLevelChangingSequence() {
		float alpha = 1f;
		while(alpha >0){
	   		// Update

			alpha -= 0.1f;
			myTexture.color = new Color(myTexture.color.r, myTexture.color.g, myTexture.color.b, alpha);
			ombraScura.color = new Color(ombraScura.color.r, ombraScura.color.g, ombraScura.color.b, alpha);
			iconaCondividi.color = new Color(iconaCondividi.color.r, iconaCondividi.color.g, iconaCondividi.color.b, alpha);

			// Loop
			yield return false;
		}
		// This path calls CreateLevelScreen, whereas ReplayLevel calls CreateLevelScreenandRepeat.
		gameEngine.CreateLevelScreen();
		Destroy(gameObject);
	}
	
	//VARIE FASI DA CHIAMARE QUANDO TUTTO E' CARICATO

	//initialize and-or switch on elements depending on what should happen next
	public void WinWithRecord() {
		// Switches taps on the circle to advancing and makes the share icon visible.
		WindowType = _winWithRec;
		Debug.Log(gameEngine.level+" "+gameEngine.ReadLevel());
		iconaCondividi.enabled = true;
		//scrive il nuovo livello su file
		if (gameEngine.level + 1 >= gameEngine.ReadLevel()) {
			gameEngine.writeLevelOnFile(gameEngine.level + 1);
		}
		StartCoroutine(WinWithRecordEnum());
	}

	public void WinWithoutRecord() {
		WindowType = _winWithoutRecord;
		iconaCondividi.enabled = true;
		//scrive il nuovo livello su file
		if (gameEngine.level+1 >= gameEngine.ReadLevel()) {
			gameEngine.writeLevelOnFile(gameEngine.level+1);
		}
		StartCoroutine(WinWithoutRecordEnum());
	}

	/// <summary>
	/// A loss shows no share icon and writes no progress.
	/// </summary>
	public void loose() {
		WindowType = _loose;
		StartCoroutine(LooseEnum());
	}
	
	// different scripts to run depending on what screen we're showing
	// progressive text visualization, sounds, etc.
	private IEnumerator WinWithRecordEnum() {
		iconaLivelli.enabled = true;
		iconarefresh.enabled = true;
		iconaAvanti.enabled = true;
		
		stella1.enabled = true;
		stella2.enabled = true;
		stella3.enabled = true;
		
		stella1.texture = stellaVuota;
		stella2.texture = stellaVuota;
		stella3.texture = stellaVuota;
		
		livelloTitle.text = "LVL "+gameEngine.level;
		livelloTitle.enabled = true;

		// Star thresholds come from LevelIndicator. If it returns 5, maxScore is 500, the second
		// star lights at 260 and the third at 510.
		int maxScore = gameEngine.LevelIndicator(gameEngine.level)*100;
		score.text = "0";
		int scoreTo = 0;
		score.enabled = true;
		string star = "0";
		
		// Counts up 10 points per frame, with a coin sound each step, until it reaches or passes
		// the level score. A score of 0 skips the loop and leaves star at "0".
		while(scoreTo<punteggio.punteggioValue){
			scoreTo+=10;
			soundController.CreateAndPlayCoinUp();
			score.text = ""+scoreTo;
			
			// Equality checks work because scoreTo moves in steps of 10 and maxScore is a multiple
			// of 100. Every threshold is therefore a multiple of 10 and is hit if the count gets
			// that far.
			if (scoreTo == 10) {
				stella1.texture = stellaPiena;
				soundController.CreateAndPlayCoinEnd();
				star = "1";
			}
			if (scoreTo == maxScore/2+10) {
				stella2.texture = stellaPiena;
				soundController.CreateAndPlayCoinEnd();
				star = "2";
			}
			
			if (scoreTo == maxScore+10) {
				stella3.texture = stellaPiena;
				soundController.CreateAndPlayCoinEnd();
				star = "3";
			}
			yield return false;
		}
		soundController.CreateAndPlayCoinEnd();
		// Stars and score are saved only when this score is at least the first value ReadStar
		// returns for the level. star holds the last threshold reached, as a string.
		if (punteggio.punteggioValue >= gameEngine.ReadStar(gameEngine.level.ToString())[0]) {
			gameEngine.writeStarsOnFile(gameEngine.level.ToString(), star, punteggio.punteggioValue.ToString());	
		}
		
		// This path shows New Record once counting ends, whatever the comparison above decided.
		underScore.text = "New Record!";
		underScore.enabled = true;
	}
	
	
	private IEnumerator WinWithoutRecordEnum() {
		iconaLivelli.enabled = true;
		iconarefresh.enabled = true;
		iconaAvanti.enabled = true;
		
		stella1.enabled = true;
		stella2.enabled = true;
		stella3.enabled = true;
		
		stella1.texture = stellaVuota;
		stella2.texture = stellaVuota;
		stella3.texture = stellaVuota;
		
		livelloTitle.text = "LVL "+gameEngine.level;
		livelloTitle.enabled=true;
		
		int maxScore = gameEngine.LevelIndicator(gameEngine.level)*100;
		score.text = "0";
		int scoreTo = 0;
		score.enabled = true;
		string star = "0";
		while(scoreTo<punteggio.punteggioValue){
			scoreTo+=10;
			soundController.CreateAndPlayCoinUp();
			score.text = ""+scoreTo;		
			
			if (scoreTo == 10) {
				stella1.texture = stellaPiena;
				soundController.CreateAndPlayCoinEnd();
				star = "1";
			}
			if (scoreTo == maxScore/2+10) {
				stella2.texture = stellaPiena;
				soundController.CreateAndPlayCoinEnd();
				star = "2";
			}
			
			if (scoreTo == maxScore+10) {
				stella3.texture = stellaPiena;
				soundController.CreateAndPlayCoinEnd();
				star = "3";
			}
			
			// underScore stays disabled during counting, so this per-step text is only seen after
			// the loop replaces it.
			underScore.text = "BEST SCORE IS "+gameEngine.ReadStar(gameEngine.level.ToString())[1];
			yield return false;
		}
		soundController.CreateAndPlayCoinEnd();
		if (punteggio.punteggioValue >= gameEngine.ReadStar(gameEngine.level.ToString())[0]) {
			gameEngine.writeStarsOnFile(gameEngine.level.ToString(), star, punteggio.punteggioValue.ToString());	
		}
		// ReadStar is read again after the possible write, so the text shows the value stored now.
		underScore.text = "Best Score "+gameEngine.ReadStar(gameEngine.level.ToString())[1];
		underScore.enabled = true;
	}

	private IEnumerator LooseEnum() {
		iconaLivelli.enabled = true;
		iconarefresh.enabled = true;
		iconaAvanti.enabled = true;
		// With this texture the right button repeats the level with a changed sequence instead of
		// advancing.
		iconaAvanti.texture = TextureIconaChangeSeq;
		iconaLostGame.enabled = true;
		
		livelloTitle.text = "LVL "+gameEngine.level;
		livelloTitle.enabled = true;
		
		// Waits one frame before showing Try Again.
		yield return false;
		underScore.text = "Try Again!";
		underScore.enabled = true;
	}
	
	//Destroyed on game over, so the last game mood will resume
	private bool isQuitting = false;
	/// <summary>
	/// OnApplicationQuit runs before objects are destroyed at shutdown, so this flag lets OnDestroy
	/// tell a quit apart from a normal exit.
	/// </summary>
	void OnApplicationQuit() {
		isQuitting = true;
	}
	
	void OnDestroy() {
		if (!isQuitting) {
			// On any destruction other than quitting, the mood is restarted with true.
			soundController.CreateAndPlayMood(true);
		}
	}
}
