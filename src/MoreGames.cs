/*
 * Keeps its GUITexture size and places it at the horizontal centre (Screen.width / 4 × 2, in
 * integer math) and at a height of Screen.height / 2.3.
 */
using UnityEngine;

public class MoreGames : MonoBehaviour {
	private GUITexture myTexture;
	void Start () {
		myTexture = GetComponent<GUITexture>();
		myTexture.pixelInset = new Rect(Screen.width/4*2-myTexture.pixelInset.width/2, Screen.height/2.3f - myTexture.pixelInset.height/2, myTexture.pixelInset.width, myTexture.pixelInset.height);
	}

	// Update is called once per frame
	void Update () {

	}
}
