/*
 * Plays an intro animation. Thirty-five dots are placed one at a time in random free cells of a 7
 * by 5 grid, each tinted with the level colour assigned to its cell. Once every colour has been
 * placed, Update stops the spawning. It then runs TumpShow, which swaps two dot textures and adds
 * an info button. It also starts ExplodeBubbles, which repeatedly clones one dot as an exploding
 * copy. After the object has no children left, it opens the next screen and destroys itself: the
 * level screen, the tutorial or the info screen, depending on toIntro and the GameEngine level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IntroController : MonoBehaviour {
	public GameObject dot;
	public float fadeSpeed;
	public float lightUpTime;
	public int dotContemporanei;
	/// <summary>
	/// Colour indices 1 to 35 that have not been placed yet. When this list becomes empty, the dot
	/// phase ends.
	/// </summary>
	public List<int> remainingColors;

	public GameObject TU;
	public GameObject MP;
	
	public Texture TuText;
	public Texture MpText;

	public GameObject info;
	public bool toIntro = false;
	public GameObject SchermataInfo;
	public GameObject TutorialPrefab;

	SoundGenerator soundGenerator;

	private Colors colorController;

	private MatrixBuilder matrix;
	/// <summary>
	/// One flag per cell, indexed [X, Y] with X in 0..6 and Y in 0..4, so that no cell receives two
	/// dots.
	/// </summary>
	private bool[,] occupied;
	private bool tumpShown = false;

	public bool SoundOn = false;

	public bool finished = false;

	void Start () {

		toIntro = false;

		matrix = GameObject.Find("Matrix").GetComponent<MatrixBuilder>();
		colorController = GameObject.Find("ColorController").GetComponent<Colors>();
		remainingColors = new List<int>();
		soundGenerator = GameObject.Find("SoundController").GetComponent<SoundGenerator>();
		for(int i = 1; i<=35; i++) {
			remainingColors.Add(i);
		}
		
		// The first dot appears after 1 s and then one more every 0.05 s, so all 35 are out
		// roughly 1.7 s later.
		InvokeRepeating("instantiateDot", 1f,0.05f);
		// SoundOn flips once, at 2 s, so exploding dots only play their sound after that point.
		Invoke("ChangeSound", 2f);
		matrix.resetPositions();
		occupied = new bool[7, 5];
		for(int i=0; i<7; i++) {
			for(int j=0; j<5; j++) {
				occupied[i, j] = false;
			}

		}
	}

	void ChangeSound () {
		SoundOn = !SoundOn;
	}
	void Update () {
		if(remainingColors.Count == 0) {
			// TumpShow sets tumpShown before its first yield, so this block runs on a single frame
			// only.
			if(!tumpShown) {
				// Stops instantiateDot, and also ChangeSound if it has not fired yet.
				CancelInvoke();
				StartCoroutine(TumpShow());
				InvokeRepeating("ExplodeBubbles", 1f, 2f);
				Debug.Log(transform.childCount);
				if(transform.childCount == 0) {
					Destroy(gameObject);
				}
			}
		}

		// The object waits until every child is gone: dots, the info button and exploding clones.
		// Only then does it hand over to the next screen.
		if(remainingColors.Count == 0 && transform.childCount == 0) {
			if(!toIntro) {
				GameEngine gameEngine = GameObject.Find("GameMaster").GetComponent<GameEngine>();
				if (gameEngine.level > 1) {
					gameEngine.CreateLevelScreen();
				}
				// A level of 0 or lower matches neither branch, so only the Destroy below runs.
				if (gameEngine.level == 1) {
					GameObject tutorial = Instantiate(TutorialPrefab) as GameObject;
					tutorial.name = "Tutorial";
				}
				Destroy(gameObject);
			}
			else {
				GameObject infoScreen = Instantiate(SchermataInfo) as GameObject;
				infoScreen.name = "Schermata Info";
				Destroy(gameObject);
			}
            
		}
	}

	IEnumerator TumpShow() {
		tumpShown = true;
		yield return new WaitForSeconds(0.5f);
		// Dot03 and Dot04 are cells X=0,Y=3 and X=0,Y=4, following the "Dot"+X+Y naming in
		// instantiateDot.
		GameObject palla1 = GameObject.Find("Dot03");
		GameObject palla2 = GameObject.Find("Dot04");
		
		palla1.GetComponent<GUITexture>().texture = TuText;
		soundGenerator.CreateAndPlayTumpSound();

		// The second texture and sound come 0.3 s after the first, giving two separate beats.
		yield return new WaitForSeconds(0.3f);
		palla2.GetComponent<GUITexture>().texture = MpText;
        soundGenerator.CreateAndPlayTumpSound();

		GameObject InfoButton = Instantiate(info) as GameObject;
		// The button is parented here, so it counts toward childCount and holds off the destroy in
		// Update.
		InfoButton.transform.parent = this.transform;
		// Dot54 is cell X=5,Y=4; the button takes over that dot's screen rectangle.
		Rect inse = GameObject.Find("Dot54").GetComponent<GUITexture>().pixelInset;
		InfoButton.GetComponent<GUITexture>().pixelInset = inse;
		finished = true;
	}

	void ExplodeBubbles () {
		// Dot32 is cell X=3,Y=2. Once that dot no longer exists, each call does nothing.
		if(GameObject.Find("Dot32")) {
			if(SoundOn) {
				soundGenerator.CreateAndPlayLevelSound();
			}
			GameObject target = GameObject.Find("Dot32");
			GameObject ExpDot = Instantiate(target) as GameObject;
			ExpDot.name = "ExplodingDot";
			ExpDot.transform.parent = this.transform;
			ExpDot.transform.position = target.transform.position;
			// The clone sits at the original's position, grows by a factor of 1.01 and fades by
			// 0.01 steps, and is also parented here.
			ExpDot.AddComponent<ExplodeBubble>();
			ExpDot.GetComponent<ExplodeBubble>().scale = 1.01f;
			ExpDot.GetComponent<ExplodeBubble>().alphaScale = 0.01f;
		}
	}
	public void cancelInvokes() {
		CancelInvoke();
	}

	void instantiateDot () {
		int X = Random.Range(0, 7);
		int Y = Random.Range(0, 5);

		// Draws again until it lands on a free cell. The loop can only end while at least one of
		// the 35 cells is still free.
		while(occupied[X, Y]) {
			X = Random.Range(0, 7);
			Y = Random.Range(0, 5);
		}

		occupied[X, Y] = true;

		int colorRef = GetColorForPosition(X, Y);

		// Both the grid cell and the colour come from the same index, so each cell always gets the
		// same colour.
		Color correctColor = colorController.GetColorForLevel(colorRef);

		// 0.003921569 is about 1/255, so a 0–255 channel becomes a 0–1 value and is then halved.
		// For example, r = 200 gives about 0.392.
		Color dotColor = new Color((0.003921569f * correctColor.r / 2), (0.003921569f * correctColor.g / 2), (0.003921569f * correctColor.b / 2), correctColor.a);
		
		// Each cell maps to a distinct index, so every call removes a different entry.
		remainingColors.Remove(colorRef);
		
		GameObject myDot = Instantiate(dot) as GameObject;
		soundGenerator.PlayRandomSound();
		// Concatenation gives names such as "Dot32" for X=3, Y=2; other methods look dots up by
		// these names.
		myDot.name = "Dot"+X + Y;
		myDot.transform.parent = this.transform;
		DotIntroBehavior myBehavior = myDot.GetComponent<DotIntroBehavior>();

		myBehavior.dotColor = dotColor;
		myBehavior.myX = X;
		myBehavior.myY = Y;
	}

	/// <summary>
	/// Returns (6 − X) × 5 + Y + 1. For example, X=0,Y=0 gives 31 and X=6,Y=4 gives 5. Any X or Y
	/// outside the grid gives 0.
	/// </summary>
	int GetColorForPosition (int X, int Y) {
		int LevelOut;

		if(X == 0) {
			switch(Y) {
				case 0:
					LevelOut = 31;
					break;
				case 1:
					LevelOut = 32;
					break;
				case 2:
					LevelOut = 33;
					break;
				case 3:
					LevelOut = 34;
					break;
				case 4:
					LevelOut = 35;
					break;
				default:
					LevelOut = 0;
					break;
			}
		}

		else if(X == 1) {
			switch(Y) {
				case 0:
					LevelOut = 26;
					break;
				case 1:
					LevelOut = 27;
					break;
				case 2:
					LevelOut = 28;
					break;
				case 3:
					LevelOut = 29;
					break;
				case 4:
					LevelOut = 30;
					break;
				default:
					LevelOut = 0;
					break;
			}
		}

		else if(X == 2) {
			switch(Y) {
				case 0:
					LevelOut = 21;
					break;
				case 1:
					LevelOut = 22;
					break;
				case 2:
					LevelOut = 23;
					break;
				case 3:
					LevelOut = 24;
					break;
				case 4:
					LevelOut = 25;
					break;
				default:
					LevelOut = 0;
					break;
			}
		}

		else if(X == 3) {
			switch(Y) {
				case 0:
					LevelOut = 16;
					break;
				case 1:
					LevelOut = 17;
					break;
				case 2:
					LevelOut = 18;
					break;
				case 3:
					LevelOut = 19;
					break;
				case 4:
					LevelOut = 20;
					break;
				default:
					LevelOut = 0;
					break;
			}
		}

		else if(X == 4) {
			switch(Y) {
				case 0:
					LevelOut = 11;
					break;
				case 1:
					LevelOut = 12;
					break;
				case 2:
					LevelOut = 13;
					break;
				case 3:
					LevelOut = 14;
					break;
				case 4:
					LevelOut = 15;
					break;
				default:
					LevelOut = 0;
					break;
			}
		}

		else if(X == 5) {
			switch(Y) {
				case 0:
					LevelOut = 6;
					break;
				case 1:
					LevelOut = 7;
					break;
				case 2:
					LevelOut = 8;
					break;
				case 3:
					LevelOut = 9;
					break;
				case 4:
					LevelOut = 10;
					break;
				default:
					LevelOut = 0;
					break;
			}
		}

		else if(X == 6) {
			switch(Y) {
				case 0:
					LevelOut = 1;
					break;
				case 1:
					LevelOut = 2;
					break;
				case 2:
					LevelOut = 3;
					break;
				case 3:
					LevelOut = 4;
					break;
				case 4:
					LevelOut = 5;
					break;
				default:
					LevelOut = 0;
					break;
			}
		} else {
			LevelOut = 0;
		}

		return LevelOut;
	}
}
