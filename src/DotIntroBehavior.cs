/*
 * Controls a dot in the intro grid. Each dot fades in, and only the one named Dot32 reacts to
 * clicks once IntroController reports finished. That click stops the intro's invokes, plays
 * sounds, recolors Dot03 and Dot04, and makes every child of Intro explode. killMe then moves on
 * to the level screen or the tutorial.
 */
using UnityEngine;
using System.Collections;

public class DotIntroBehavior : MonoBehaviour {
	
	public float speed;
	public Color dotColor;	
	public int myX, myY;
	public GameObject TutorialPrefab;
	float alpha;	
	private MatrixBuilder matrix;	
	private GUITexture myTexture;	
	private GameEngine gameEngine;
	private bool clicked;
	public float highlightedTime = 1;
	private IntroController intro;
	
	// Use this for initialization	
	
	void Start () {
		
		// The field stays null when no Intro object exists. Dot32 reads intro.finished, so it
		// needs Intro to be present at Start.
		if(GameObject.Find("Intro"))
			intro = GameObject.Find("Intro").GetComponent<IntroController>();		
		
		gameEngine = GameObject.Find ("GameMaster").GetComponent<GameEngine>();
		alpha = 0;		
		matrix = GameObject.Find("Matrix").GetComponent<MatrixBuilder>();		
		myTexture = gameObject.GetComponent<GUITexture>();	
		myTexture.pixelInset = matrix.MatrixPositions[myX,myY];
		gameObject.guiTexture.pixelInset = matrix.MatrixPositions[myX,myY];		
		clicked = true;
	}	
	
	// Update is called once per frame
	void Update () {
		
		// Alpha starts at 0 and rises by speed each frame until it reaches 1.
		if (alpha<1) {
			alpha += speed;
			myTexture.color = new Color (dotColor.r, dotColor.g, dotColor.b, alpha);	
		}
		
		if(gameObject.name=="Dot32") {						
			if(intro.finished) {
				if(Input.GetMouseButtonDown (0)) {														
					// This flag starts true and DelayedFalling clears it, so Dot32 handles only
					// one click.
					if(clicked) {												
						if(myTexture.HitTest(Input.mousePosition)) {	
							SoundGenerator soundGenerator = 
							GameObject.Find ("SoundController").GetComponent<SoundGenerator>();			
							intro.CancelInvoke();					
							soundGenerator.CreateAndPlayMood(false);
							Destroy (GameObject.Find("ExplodingDot"));
							DelayedFalling();
						}
					}
				}
			}
		}		
	}
	
	/// <summary>
	/// Every bubble gets ExplodeBubble, but only Dot32 survives; it is hidden instead of destroyed.
	/// </summary>
	void ExplodeBubbles(GameObject Bubble) {
		
		Bubble.AddComponent<ExplodeBubble>();
		
		if (Bubble.name != "Dot32") {
			Destroy (Bubble);
		}
		
		if (Bubble.name == "Dot32") {
			Bubble.GetComponent<GUITexture>().enabled = false;
		}	
	}
	
	void DelayedFalling() {
		// This local shadows the intro field and holds the Intro GameObject, whose children are
		// the intro dots.
		GameObject intro = GameObject.Find("Intro");	
		SoundGenerator soundGenerator = 
			GameObject.Find ("SoundController").GetComponent<SoundGenerator>();			
		soundGenerator.CreateAndPlayWinExit();
		
		clicked=false;
		GameObject DotN = GameObject.Find("Dot03");	
		DotN.guiTexture.enabled = true;
		// Renaming both dots means later lookups for Dot03 and Dot04 no longer find them.
		DotN.name = "nando";
		DotN.guiTexture.color = new Color(0.17058824F, 0.17058824F, 0.16862746F, 1);
		DotN.GetComponent<DotIntroBehavior>().dotColor = new Color(0.17058824F, 0.17058824F, 0.16862746F, 1);
		
		GameObject DotO = GameObject.Find("Dot04");	
		DotO.guiTexture.enabled = true;
		DotO.name = "nando";
		DotO.guiTexture.color = new Color(0.17058824F, 0.17058824F, 0.16862746F, 1);
		DotO.GetComponent<DotIntroBehavior>().dotColor = new Color(0.17058824F, 0.17058824F, 0.16862746F, 1);		
		
		// Each child, including the two recolored dots, gets an ExplodeBubble with scale 1.05 and
		// alphaScale 0.1.
		foreach (Transform child in intro.transform){				
			child.gameObject.AddComponent<ExplodeBubble>();
			child.gameObject.GetComponent<ExplodeBubble>().scale = 1.05f;
			child.gameObject.GetComponent<ExplodeBubble>().alphaScale = 0.1f;
		}
		
		Destroy(GameObject.Find("TuGui(Clone)"));
		Destroy(GameObject.Find ("MpGui(Clone)"));
		
		
		
	}	
	public void killMe() {
		Debug.Log("Yes I'm killing You");
		// Level 1 spawns the tutorial and higher levels open the level screen. Levels of 0 or
		// below spawn neither, but Intro is destroyed in every case.
		if(gameEngine.level > 1) {
			gameEngine.CreateLevelScreen();
		}
		if(gameEngine.level == 1) {
			
			GameObject tut = Instantiate(TutorialPrefab) as GameObject;
			tut.name = "Tutorial";
		}
		Destroy (GameObject.Find("Intro"));
	}
	
	
	IEnumerator kill() {
		yield return new WaitForSeconds(0.8F);		
	
	}
	
	
}
