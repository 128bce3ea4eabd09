/*
 * Grows a GUITexture around its centre and fades it on each physics step. Once alpha drops below
 * zero, most objects are destroyed, while those named Dot03 and Dot04 keep their object and lose
 * only this component.
 */
using UnityEngine;

public class ExplodeBubble : MonoBehaviour {

	private GUITexture myText;
	private bool AudioExplosion;
	private GameObject Intro;
	public float scale = 1.1f;
	public float alpha = 0.6f;
	public float alphaScale = 0.05f;

	// Use this for initialization
	void Start () {
		myText = gameObject.GetComponent<GUITexture>();
		Intro = GameObject.Find("Intro");
	}
	
	void FixedUpdate () {
		// The inset grows by scale while its centre stays fixed. Width 100 with scale 1.1 becomes
		// 110, and x moves left by 5.
		myText.pixelInset = new Rect(myText.pixelInset.x - (myText.pixelInset.width*scale-myText.pixelInset.width)/2,  myText.pixelInset.y - (myText.pixelInset.height*scale - myText.pixelInset.height)/2, myText.pixelInset.width*scale, myText.pixelInset.height*scale);
		myText.color = new Color(myText.color.r, myText.color.g, myText.color.b, alpha);
		// The alpha is applied before it drops, and removal happens on the step whose decrement
		// takes it below zero.
		alpha -= alphaScale;

		if (alpha < 0 && name != "Dot03" && name != "Dot04") {
			Destroy(this.gameObject);
		}
		
		if (alpha < 0 ){
			if (name == "Dot03" || name == "Dot04") {
				Destroy(this.gameObject.GetComponent<ExplodeBubble>());	
			}		
		}
	}
}
