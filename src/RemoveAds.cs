/*
 * Places the texture a quarter of the way across the screen and opens an external page when it is
 * tapped.
 */
using UnityEngine;

public class RemoveAds : MonoBehaviour {
	
	GUITexture myTexture;
	// Use this for initialization
	void Start () {
		myTexture = GetComponent<GUITexture> ();
		// Centres the inset on the point (width/4, height/2.3) and keeps its configured size.
		myTexture.pixelInset = new Rect (Screen.width/4 - myTexture.pixelInset.width/2, Screen.height/2.3f - myTexture.pixelInset.height/2, myTexture.pixelInset.width, myTexture.pixelInset.height);
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Input.GetMouseButtonDown(0)){
			if(myTexture.HitTest(Input.mousePosition))
				Application.OpenURL("http://www.itunes.com/Sybevel");
		}
	}
}
