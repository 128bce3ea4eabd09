/*
 * Shows the level-screen circle. Start centres a 200 px circle in half-brightness level colour and
 * shows the level number in full colour. Each frame, the circle passes its colour to the pulsating
 * child. A tap, or CloseAndGoPub, runs CloseAndGo, which removes sound objects, closes the curtain
 * and starts the level's sequence.
 */
using UnityEngine;
using System.Collections;

public class LevelSelfCentering : MonoBehaviour {
	public GUIText LevelNumber;
	public bool error;
	private GameEngine gameEngine;
	private Colors colorController;
	private GUITexture myTexture;
	public LevelPulsatingCentering son;
	private Color CorrectColor;
	private topBarController barController;

	// Use this for initialization
	void Start () {
		gameEngine = GameObject.Find("GameMaster").GetComponent<GameEngine>();
		colorController = GameObject.Find("ColorController").GetComponent<Colors>();
		myTexture = GetComponent<GUITexture>();
		myTexture.pixelInset = new Rect(Screen.width/2-100,Screen.height/2-100, 200, 200);
		Color currentCol = colorController.GetColorForLevel(gameEngine.level);
		// 255 maps to 0.5 here and to 1.0 in mycol, so the circle is darker than its number.
		CorrectColor = new Color(currentCol.r * 1f / 510, currentCol.g * 1f / 510, currentCol.b * 1f / 510);
		Color mycol = new Color(currentCol.r * 1f / 255, currentCol.g * 1f / 255, currentCol.b * 1f / 255);
		myTexture.color = CorrectColor;
		LevelNumber.color = mycol;
		LevelNumber.text = gameEngine.level.ToString();
		barController = GameObject.Find("TopBar").GetComponent<topBarController>();
	}
	
	// Update is called once per frame
	void Update () {
		son.myColor = CorrectColor;
		// Taps are ignored while the top bar reports ConfOpen.
		if(Input.GetMouseButtonDown(0) && myTexture.HitTest(Input.mousePosition) && barController.ConfOpen == false){
			GameObject.Find("SoundController").GetComponent<SoundGenerator>().stopMood();
			barController.MoveBarUp();
			StartCoroutine(CloseAndGo());
		}
	}

	public void CloseAndGoPub() {
		StartCoroutine(CloseAndGo());
	}
	
	IEnumerator CloseAndGo () {

		GameObject.Find("SoundController").GetComponent<SoundGenerator>().CreateAndPlayTouch();

		GameObject Sound = GameObject.Find("SoundController");
         // Removes every child of SoundController so that no earlier sounds keep playing.
         foreach (Transform T in Sound.transform)
         {
             Destroy(T.gameObject);
         }

		Animator anim = GameObject.Find("Curtain").GetComponent<Animator>();
		anim.SetBool("Close", true);
		GetComponentInChildren<levelScreenSound>().allowSound = false;
		// Two seconds give the curtain's "Close" animation time to run before the sequence starts.
		yield return new WaitForSeconds(2);
		// error selects RepeatSequence instead of a new sequence.
		if(!error)
			gameEngine.CreateSequence();
		else
			gameEngine.RepeatSequence();
	}
}
