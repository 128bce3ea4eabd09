/*
 * Animates a GUIText popping in: the font grows by 5 per frame from 0 up to 70, then shrinks back
 * to 50, and the object destroys itself once two seconds have passed.
 */
using UnityEngine;

public class ComplimentiScript : MonoBehaviour
{
	private GUIText myText;
	private float eta;
	private bool growing = true;
	
	
	void Start ()
	{
		myText = GetComponent <GUIText> ();
		myText.fontSize = 0;
	}
	
	
	void Update ()
	{
		eta += Time.deltaTime;
		
		if (eta > 2.0F)
			Destroy (gameObject);
		
		if (myText.fontSize < 70 && growing == true) {
			myText.fontSize = myText.fontSize + 5;
		}
		
		// This exact check works because steps of 5 from 0 land on 70; it is the only place where
		// growing flips to false.
		if (myText.fontSize == 70) {
			growing = false;
			myText.fontSize = myText.fontSize - 5;
		}
		if (myText.fontSize > 50 && growing == false) {
			myText.fontSize = myText.fontSize - 5;
			
			
		}
			
	}

}
