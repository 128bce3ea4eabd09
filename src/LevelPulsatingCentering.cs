/*
 * Each frame, keeps the GUITexture centred at its current size and applies myColor's RGB while
 * keeping the texture's existing alpha.
 */
using UnityEngine;

public class LevelPulsatingCentering : MonoBehaviour {
	public GUITexture myTexture;
	public Color myColor;
	
	void Start(){
		myTexture = GetComponent<GUITexture>();
	}

	// Update is called once per frame
	void Update () {
		float W = myTexture.pixelInset.width;
		float H = myTexture.pixelInset.height;
		myTexture.pixelInset = new Rect((Screen.width/2-W/2),(Screen.height/2-H/2),W,H);
		float oldAlpha = myTexture.color.a;
		myTexture.color = new Color(myColor.r, myColor.g, myColor.b, oldAlpha);
	}
}
