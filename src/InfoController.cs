/*
 * Reacts to a tap on this object's GUITexture by flagging the Intro to return, playing the exit
 * sound, recoloring and showing Dot03 and Dot04, and giving every Intro child an ExplodeBubble
 * before removing two GUI clones. kill and ExplodeBubbles are separate helpers that do no work
 * unless called.
 */
using UnityEngine;
using System.Collections;

public class InfoController : MonoBehaviour {

	private GUITexture myTexture;

	public GameObject SchermataInfo;
	// Use this for initialization
	void Start () {
		myTexture = GetComponent<GUITexture>();
	}
	 
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0) && myTexture.HitTest(Input.mousePosition)){
			// Answers one tap only: the dots it renames are not found a second time.
			enabled = false;
			DelayedFalling();
		}
	}
	
	private void DelayedFalling(){
		
		GameObject Intro = GameObject.Find("Intro");
		Intro.GetComponent<IntroController>().toIntro=true;
		
		SoundGenerator soundGenerator = GameObject.Find("SoundController").GetComponent<SoundGenerator>();
		soundGenerator.CreateAndPlayWinExit();
		
		GameObject dott=GameObject.Find("Dot03");
		dott.guiTexture.enabled = true;
		dott.name="ciro";
		dott.guiTexture.color = new Color(0.17058824f,0.17058824f,43f/255f,1f);
		// The behaviour's dotColor is set to the same value as the texture so both match.
		dott.GetComponent<DotIntroBehavior>().dotColor=new Color(0.17058824f,0.17058824f,43f/255f,1f);
		dott=GameObject.Find("Dot04");
		dott.guiTexture.enabled = true;
		dott.name="ciro";
		dott.guiTexture.color = new Color(0.17058824f,0.17058824f,43f/255f,1f);
		dott.GetComponent<DotIntroBehavior>().dotColor=new Color(0.17058824f,0.17058824f,43f/255f,1f);
		
		
		// Each Intro child, including the two dots just shown, gets an ExplodeBubble with scale
		// 1.05 and alphaScale 0.1.
		foreach(Transform T in Intro.transform){
			T.gameObject.AddComponent<ExplodeBubble>();
			T.gameObject.GetComponent<ExplodeBubble>().scale=1.05f;
			T.gameObject.GetComponent<ExplodeBubble>().alphaScale=0.1f;
		}
		Destroy(GameObject.Find("TuGui(Clone)"));
		Destroy(GameObject.Find("MpGui(Clone)"));
	}
	
	/// <summary>
	/// Waits 1 second, spawns the info screen under a fixed name, then after 1.5 seconds more
	/// removes the Intro and this object.
	/// </summary>
	private IEnumerator kill() {
		yield return new WaitForSeconds(1f);
		GameObject SchermataInfoClone =  Instantiate(SchermataInfo) as GameObject;
		SchermataInfoClone.name = "Schermata Info";
		yield return new WaitForSeconds(1.5f);
		
		Destroy(GameObject.Find("Intro"));
		Destroy(gameObject);
	}
	
	private void ExplodeBubbles(GameObject Bubble){
		GameObject eb =  Instantiate(Bubble) as GameObject;
		// The copy sits one unit further along z; the original is destroyed, except Dot32, which
		// is only hidden so it stays findable.
		eb.transform.position = new Vector3(Bubble.transform.position.x,Bubble.transform.position.y,Bubble.transform.position.z+1);
		eb.AddComponent<ExplodeBubble>();
		eb.GetComponent<ExplodeBubble>().scale=1.01f;
		eb.GetComponent<ExplodeBubble>().alphaScale=0.02f;
		eb.GetComponent<ExplodeBubble>().alpha=0.6f;
		if(Bubble.name != "Dot32"){
			Destroy(Bubble);
		}
		if(Bubble.name == "Dot32"){
			Bubble.GetComponent<GUITexture>().enabled = false;
		}
	}
}
