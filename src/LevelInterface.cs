/*
 * Builds the level-select screen. Start destroys the object named "Game". It then lays out 33 rows
 * of three circles for levels 1 to 99, with a "LEVELS" title and a full-screen curtain. Reached
 * levels show their number and three stars; the rest are greyed and carry a padlock. Update fades
 * the curtain, turns vertical drags into a scroll speed (screenInset) that decays once released,
 * and treats short presses as taps. LateUpdate moves every circle, label, star and padlock by that
 * speed, within limits set by the first circle. A tap on an unlocked level runs CaricaSchema,
 * which fades the curtain back in and opens that level.
 */
using UnityEngine;
using System.Collections;


public class LevelInterface : MonoBehaviour {

	public Texture fullCircle;
	public Texture emptyCircle;
	public Texture curtainTexture;
	public Font levelNumberFont;
	public Font levelFont;
	public Texture lucchetto;
	public Texture StellinaText;
	public float screenInset;
	private GUITexture primaPalla;
	private float inizio;
	private float circleDimension;
	private int levelReached;
	private GameEngine gameEngine;
	private Colors colorController;
	/// <summary>
	/// The y position on the previous frame, used to measure how far the drag moved per frame.
	/// </summary>
	private float lastMousePosition;
	/// <summary>
	/// The y position where the press started; release within 10 px of it counts as a tap.
	/// </summary>
	private float firstMousePosition;
	private GUITexture curtain;
	private float alphaCurtain = 1;
	private GUIText title;
	private float totalHeight = 0;
	private bool intro = true;


	void Start () {
		GameObject.Find("SoundController").GetComponent<SoundGenerator>().CreateAndPlayLevelEntry();
		Destroy(GameObject.Find("Game"));

		GameObject curtainObj = new GameObject();
		curtainObj.name = "CurtainObj";

		//Titolo
		GameObject titleObj = new GameObject();
		title = titleObj.AddComponent<GUIText>();
		title.text = "LEVELS";
		title.font = levelFont;
		title.anchor = TextAnchor.MiddleCenter;
		title.alignment = TextAlignment.Center;
		title.pixelOffset = new Vector2(Screen.width / 2, Screen.height * 0.95f);
		title.color = new Color(0.34117648f, 0.34117648f, 0.3372549f, 1f);
		title.fontSize = 55;


		// z = 20 places the curtain above the circles (z 0) and their labels (z 10–11).
		curtainObj.transform.position = new Vector3(0, 0, 20);
		curtain = curtainObj.AddComponent<GUITexture>();
		curtain.texture = curtainTexture;
		curtain.pixelInset = new Rect(.0f, .0f, Screen.width, Screen.height);
		// Screen.width / 100 is integer division before the multiplication. For a 640 px width
		// this gives 6 × 17.3 = 103.8 px, not 110.7.
		circleDimension = (((Screen.width) / 100) * 17.3f);
		gameEngine = GameObject.Find("GameMaster").GetComponent<GameEngine>();
		colorController = GameObject.Find("ColorController").GetComponent<Colors>();

		// A stored level below 1 is treated as level 1 and written back.
		levelReached = gameEngine.ReadLevel();
		if(levelReached < 1) {
			levelReached = 1;
			gameEngine.writeLevelOnFile(1);
		}

		GameObject.Find("Matrix").GetComponent<MatrixBuilder>().resetPositions();
		int level = 1;
		for(int i = 0; i < 33; i++) {
			// totalHeight grows by two circles per row, as rows are spaced two circles apart.
			totalHeight += circleDimension * 2;
			for(int j = 0; j < 3; j++) {
				if(level==100) {
					break;
				}
				float posX = 10;
				GameObject LevelObj = new GameObject();
				LevelObj.transform.localScale = new Vector3(0, 0, 1);
				LevelObj.transform.position = new Vector3(0, 0, 0);
				GUITexture texture = LevelObj.AddComponent<GUITexture>();
				if(j == 0) 
					texture.pixelInset = new Rect(posX + j * circleDimension + circleDimension / 2, (Screen.height - (310 + i * circleDimension * 2)) + circleDimension / 2, circleDimension, circleDimension);
				if(j == 1)
					texture.pixelInset = new Rect((Screen.width / 2 - circleDimension / 2), (Screen.height - (310 + i * circleDimension * 2)) + circleDimension / 2, circleDimension, circleDimension);
				if(j == 2)
					texture.pixelInset = new Rect(Screen.width - circleDimension - posX - circleDimension / 2, (Screen.height - (310 + i * circleDimension * 2)) + circleDimension / 2, circleDimension, circleDimension);
				texture.texture = fullCircle;
				Color emptyCircColor = new Color(.327451f, .33137256f, .3372549f, 1f);
				if(level <= levelReached) {
					Color thisColor = colorController.GetColorForLevel(level);
					// Dividing by 510 instead of 255 gives half brightness. For example, a channel
					// of 255 becomes 0.5.
					Color myNewColor = new Color(thisColor.r * 1f / 510, thisColor.g * 1f / 510, thisColor.b * 1f / 510, 1);
					texture.color = myNewColor;
					// The number text is a child of the circle and the stars are children of the
					// text. LateUpdate relies on this nesting to find the stars.
					GameObject textObj = new GameObject();
					textObj.transform.parent = LevelObj.transform;
					textObj.transform.localScale = new Vector3(0, 0, 1);
					textObj.transform.position = new Vector3(0, 0, 10);
					GUIText levelNum = textObj.AddComponent<GUIText>();
					levelNum.text = level.ToString();
					levelNum.pixelOffset = new Vector2(texture.pixelInset.x + circleDimension / 2, texture.pixelInset.y + circleDimension / 2);
					levelNum.alignment = TextAlignment.Center;
					levelNum.anchor = TextAnchor.MiddleCenter;
					levelNum.font = levelNumberFont;
					levelNum.fontSize = 40;
					// Uses the first element of ReadStar as the number of stars won, 0 to 3.
					int stars = gameEngine.ReadStar(level.ToString())[0];
					for(int k = 0; k < 3; k++) {
						GameObject StellinaObj = new GameObject();
						StellinaObj.name = "Stellina" + k;
						StellinaObj.transform.parent = textObj.transform;
						StellinaObj.transform.localScale = new Vector3(0, 0, 1);
						StellinaObj.transform.position = new Vector3(0, 0, 11);
						GUITexture StellTexture = StellinaObj.AddComponent<GUITexture>();
						StellTexture.texture = StellinaText;
						// Star k lights up when k + 1 ≤ stars. For example, 2 stars lights k = 0
						// and 1 and leaves k = 2 grey.
						if(k + 1 <= stars) {
							StellTexture.color = myNewColor;
						} else {
							StellTexture.color = new Color(0.42745098f, 0.42745098f, 0.42745098f, 1);
						}
						if(k == 0) {
							StellTexture.pixelInset = new Rect(texture.pixelInset.x + (Screen.width / 100) * 2.3f, texture.pixelInset.y - (circleDimension * 0.25f), circleDimension / 4, circleDimension / 4);
						}
						if(k == 1) {
							StellTexture.pixelInset = new Rect(texture.pixelInset.x + circleDimension / 2 - circleDimension / 8, texture.pixelInset.y - (circleDimension * 0.25f), circleDimension / 4, circleDimension / 4);
						}
						if(k == 2) {
							StellTexture.pixelInset = new Rect(texture.pixelInset.x + circleDimension - (Screen.width / 100) * 2.3f - circleDimension / 4, texture.pixelInset.y - (circleDimension * 0.25f), circleDimension / 4, circleDimension / 4);
						}
					}
				} else {
					texture.color = emptyCircColor;
					GameObject LocketObj = new GameObject();
					LocketObj.name = "Lucchetto";
					LocketObj.transform.parent = LevelObj.transform;
					LocketObj.transform.localScale = new Vector3(0, 0, 1);
					LocketObj.transform.position = new Vector3(0, 0, 11);
					GUITexture LocketTexture = LocketObj.AddComponent<GUITexture>();
					LocketTexture.texture = lucchetto;
					LocketTexture.color = new Color(.2f, .2f, .2f, 1);
					// A square padlock 6.9% of the screen width wide, centred in the circle.
					LocketTexture.pixelInset = new Rect(texture.pixelInset.x + circleDimension / 2 - (Screen.width / 100) * 6.9f / 2, texture.pixelInset.y + circleDimension / 2 - (Screen.width / 100) * 6.9f / 2, (Screen.width / 100) * 6.9f, (Screen.width / 100) * 6.9f);
				}
				LevelObj.transform.parent = this.gameObject.transform;
				LevelObj.name = "Livello" + level;
				if(level == 1) {
					// Level 1's circle and its starting y are the reference points for the scroll
					// limits in LateUpdate.
					primaPalla = texture;
					inizio = primaPalla.pixelInset.y;
				}
				level++;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Each frame moves alpha by 0.1, so a full fade takes about ten frames. intro turns false
		// in CaricaSchema, which reverses the fade.
		if(alphaCurtain > 0 && intro) {
			alphaCurtain -= .1f;
			curtain.color = new Color(curtain.color.r, curtain.color.g, curtain.color.b, alphaCurtain);
		}
		else if(alphaCurtain < 1 && !intro) {
			alphaCurtain += .1f;
			curtain.color = new Color(curtain.color.r, curtain.color.g, curtain.color.b, alphaCurtain);
		}

		if(Input.GetMouseButtonDown(0)) {
			lastMousePosition = Input.mousePosition.y;
			firstMousePosition = lastMousePosition;
		}

		else if(Input.GetMouseButton(0)) {
			float currPosition = Input.mousePosition.y;
			float disp = currPosition - lastMousePosition;
			// Divides the per-frame movement by deltaTime and then by 100. For example, 20 px in a
			// 0.02 s frame gives 1000 px/s, which becomes a screenInset of 10.
			float VelocityPoints = disp / Time.deltaTime;
			screenInset = VelocityPoints / 100;
			lastMousePosition = Input.mousePosition.y;
		}

		else if(Input.GetMouseButtonUp(0)) {
			if(Mathf.Abs(Input.mousePosition.y - firstMousePosition) < 10) {
				foreach(Transform T in this.gameObject.transform) {
					// Only unlocked levels have a child GUIText holding the level number; locked
					// circles carry a padlock texture instead and ignore the tap.
					if(T.GetComponent<GUITexture>().HitTest(Input.mousePosition) && T.GetComponentInChildren<GUIText>()) {
						int target = int.Parse(T.GetComponentInChildren<GUIText>().text);

						// Re-reads the saved level so that only reached levels can start.
						if(target <= gameEngine.ReadLevel()) {
							StartCoroutine(CaricaSchema(target));
						}
					}
				}
			}
		}
		else {
			// With no button held, the speed decays by 1 per frame and snaps to 0 below magnitude
			// 1. For example, 2.5 becomes 1.5, then 0.5, then 0.
			if(screenInset > 0) {
				screenInset--;
			}
			if(screenInset < 0) {
				screenInset++;
			}
			if(Mathf.Abs(screenInset) < 1) {
				screenInset = 0;
			}
		}
	}

	void LateUpdate() {
		// && binds tighter than ||. Upward scrolling is allowed while level 1's y minus the step
		// stays below totalHeight. Downward scrolling is allowed while level 1's y plus the step
		// stays above its start height.
		if((primaPalla.pixelInset.y - screenInset) < totalHeight && screenInset > 0 || (primaPalla.pixelInset.y + screenInset) > inizio && screenInset < 0) {
			title.pixelOffset = new Vector2(title.pixelOffset.x, title.pixelOffset.y + screenInset);
			foreach(Transform level in this.gameObject.transform) {
				GUITexture rectangle = level.gameObject.GetComponent<GUITexture>();
				GUIText text = level.gameObject.GetComponentInChildren<GUIText>();
				GUITexture Locket = null;
				GUITexture[] stelline = new GUITexture[3];
				int i = 0;
				foreach(Transform childLevel in level) {
					// A padlock child has a GUITexture; a text child has none, so Locket stays
					// null for unlocked levels.
					Locket = childLevel.gameObject.GetComponent<GUITexture>();
					foreach(Transform childText in childLevel) {
						// Only the text object has children, which are the three stars, so i
						// reaches at most 3.
						stelline[i] = childText.gameObject.GetComponent<GUITexture>();
						i++;
					}
					
				}
				// Every piece moves by the same screenInset so that each circle, label and star
				// stays aligned.
				rectangle.pixelInset = new Rect(rectangle.pixelInset.x, rectangle.pixelInset.y + screenInset, rectangle.pixelInset.width, rectangle.pixelInset.height);
				if(text)
					text.pixelOffset = new Vector2(text.pixelOffset.x, text.pixelOffset.y + screenInset);
				else if(Locket) {
					Locket.pixelInset = new Rect(Locket.pixelInset.x, Locket.pixelInset.y + screenInset, Locket.pixelInset.width, Locket.pixelInset.height);
				}
				if(stelline[0] != null) {
					for(int k = 0; k < 3; k++) {
						stelline[k].pixelInset = new Rect(stelline[k].pixelInset.x, stelline[k].pixelInset.y + screenInset, stelline[k].pixelInset.width, stelline[k].pixelInset.height);
					}
				}
			}
		}

	}

	IEnumerator CaricaSchema (int level) {
		GameObject.Find("SoundController").GetComponent<SoundGenerator>().CreateAndPlayTouch();
		intro = false;
		// The 1 s wait lets the curtain fade in before the level screen replaces this one.
		yield return new WaitForSeconds(1);
		gameEngine.level = level;
		gameEngine.CreateLevelScreen();
		Destroy(GameObject.Find("CurtainObj"));
		Destroy(title.gameObject);
		// The level circles are children of this object and are destroyed with it.
		Destroy(this.gameObject);
	}
}
