using UnityEngine;
using System.Collections;

/// <summary>
/// Score counter shown as a GUIText; the displayed number and colour are pushed from the fields
/// every frame in Update.
/// </summary>
public class PunteggioHandler : MonoBehaviour {
	
	private GUIText myText;
	public int punteggioValue = 0;
	private Color myColor;
	public int combo;
	private SoundGenerator soundGenerator;

	void Start () {
		myText = this.GetComponent<GUIText> ();
		myText.enabled = false;
		soundGenerator = GameObject.Find ("SoundController").GetComponent<SoundGenerator> ();
	}

	void Update () {
		myText.text = punteggioValue.ToString();
		myText.color = myColor;
			
	}

	public void SetColorAndFadeIn(Color color){
		Color myNewColor = new Color (color.r, color.g, color.b,0);
		myColor = myNewColor;
		myText.enabled = true;
		StartCoroutine (FadeColorIn ());
	}

	public void FadeOut(){
		StartCoroutine (FadeColorOut ());
	}

	public void FadeIn(){
		StartCoroutine (FadeColorIn ());
	}

	public void setValue(int value){
		// Equal values start nothing; a rise counts up by up to 100 per frame, a drop counts down
		// by 20 per frame with a coin sound each step.
		if (value > punteggioValue)
			StartCoroutine (IncreaseValueTo (value));
		if (value < punteggioValue)
			StartCoroutine (DecreaseValueTo (value));
	}

	IEnumerator IncreaseValueTo(int value){
		// Steps of 100 stop on the target, e.g. 0 towards 250 ends at 250.
		while (punteggioValue < value){
			punteggioValue = Mathf.Min(punteggioValue + 100, value);
			yield return false;
		}
	}

	IEnumerator DecreaseValueTo(int value){
		// Targets of -20 or below are ignored, so the counter never counts down that far.
		if (value > -20) {
			while (punteggioValue > value) {
				punteggioValue = punteggioValue - 20;
				soundGenerator.CreateAndPlayCoinDown();
				yield return false;
			}
		}
	}

	IEnumerator FadeColorIn(){
		// Alpha rises 0.1 per frame, so a fade from 0 takes about ten frames.
		while (myColor.a < 1) {
			myColor = new Color(myColor.r,myColor.g,myColor.b,myColor.a + 0.1f);
			yield return false;
		}
	}

	IEnumerator FadeColorOut(){
		while (myColor.a > 0) {
			myColor = new Color(myColor.r,myColor.g,myColor.b,myColor.a - 0.1f);
			yield return false;
		}
		// The text is hidden only once alpha reaches 0, so a fade-in started meanwhile leaves it
		// enabled.
		myText.enabled = false;
	}
}
