/*
 * Handles taps on this texture and its fade-out. A tap, ignored while the top bar's configuration
 * panel is open, resets the round and hands over to CloseAndGoPub. Once turnOff is set, alpha
 * drops by 0.1 per frame, and the object destroys itself when alpha is no longer positive.
 */
using UnityEngine;

public class RefreshSequence : MonoBehaviour {
	GUITexture myTexture;
	topBarController barController;
	public bool turnOff; 
	public float alpha;
	
	// Use this for initialization
	void Start () {
		myTexture = GetComponent<GUITexture>();
		barController = GameObject.Find ("TopBar").GetComponent<topBarController>();
	}

	void Update () {
		if (Input.GetMouseButtonDown (0) && !barController.ConfOpen && myTexture.HitTest (Input.mousePosition)) {
			LevelSelfCentering circleController = GameObject.Find("cerchioLivello").GetComponent<LevelSelfCentering>();
			GameEngine gameEngine = GameObject.Find("GameMaster").GetComponent<GameEngine>();
			// Fresh lists empty both colour histories, which CreateSequence needs for its
			// ColorList[i-1] lookups.
			gameEngine.ColorList = new System.Collections.Generic.List<Color>();
			gameEngine.ColorListOriginal = new System.Collections.Generic.List<Color>();
			circleController.error = false;
			Destroy(GameObject.Find("Game"));
			GameObject.Find("Matrix").GetComponent<MatrixBuilder>().resetPositions();
			circleController.CloseAndGoPub();
		}
		if (turnOff) {
			if (alpha > 0){
				alpha -= 0.1f;
				myTexture.color = new Color(myTexture.color.r,myTexture.color.g, myTexture.color.b, alpha);
			}
			else{
				Destroy(gameObject);
			}
		}
	}
}
