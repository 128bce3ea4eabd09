/*
 * Drives a settings panel. Four menu icons slide in horizontally on entry, and a close icon rises
 * from below. Update rebuilds every icon's pixelInset each frame from the shared mobility offset,
 * so the coroutines animate the icons just by changing mobility. Clicks either slide the icons
 * back out, slide out and open the tutorial, spawn the Facebook dialog, or open store pages.
 */
using UnityEngine;
using System.Collections;

public class ConfigurationController : MonoBehaviour {

	
	public GameObject TutorialPrefab;
	
	/// <summary>
	/// Animation offset in pixels. It is added to the x of the connect and no-ads icons and
	/// subtracted from the x of the other two, so the two pairs move in opposite directions. It is
	/// also subtracted from the close icon's y. It starts at 400, meaning off position; IconsEntry
	/// brings it to 0, and each exit routine adds 800.
	/// </summary>
	private float mobility = 400F;
	
	
	private  GUITexture IconaConnect;
	private  GUITexture IconaMoreApps;
	private  GUITexture IconaNoAds;
	private  GUITexture IconaTutorial;
	private GUITexture TU;
	private GUITexture MP;
	
	private GUITexture close;
	
	private float distance;
	private float width;
	private float height;
	private SoundGenerator soundGenerator;
	
	public GameObject faceBook;
	/// <summary>
	/// Only the connect button clears this flag, and nothing in this class sets it back to true, so
	/// clicks stop working here once the Facebook dialog opens.
	/// </summary>
	public bool isclickable =true;
	
	// Use this for initialization
	void Start () {
		IconaConnect = 		GameObject.Find ("icona_connect_FB").GetComponent<GUITexture> ();
		IconaMoreApps = 	GameObject.Find ("icona_more_apps").GetComponent<GUITexture> ();
		IconaNoAds	 = 		GameObject.Find ("icona_remove_ads").GetComponent<GUITexture> ();
		IconaTutorial = 	GameObject.Find ("icona_play_tutorial").GetComponent<GUITexture> ();
		close 		 = 		GameObject.Find ("icona_chiudi_schermata").GetComponent<GUITexture> ();		
		TU 			 =		GameObject.Find("TU").GetComponent<GUITexture>();
		MP 			 = 		GameObject.Find("MP").GetComponent<GUITexture>();
		
		soundGenerator = GameObject.Find("SoundController").GetComponent<SoundGenerator>();	
		
		// The integer division runs before the result is stored as a float, so a 1925-pixel-high
		// screen gives a row spacing of 192.
		distance = Screen.height/10;
		
		width = Screen.width/2F;
		// This keeps the icons at a 230:41 aspect ratio; on a 1080-wide screen, width is 540 and
		// height is about 96.3. That height is also the side length of the square close, TU and MP
		// icons.
		height = (41*width)/230;
		
		IconaConnect.pixelInset = 		new Rect(Screen.width/2 - width/2 + mobility, 		6*distance, 	width, height);
		IconaNoAds.pixelInset 	 = 		new Rect(Screen.width/2 - width/2 + mobility, 		5*distance, 	width, height);	
		IconaMoreApps.pixelInset = 		new Rect(Screen.width/2 - width/2 - mobility, 		4*distance, 	width, height);	
		IconaTutorial.pixelInset = 		new Rect(Screen.width/2 - width/2 - mobility, 		3*distance, 	width, height);
		// The close icon is centered horizontally. Its y is distance + 40 once mobility reaches 0,
		// and 400 pixels lower at the start.
		close.pixelInset = new Rect(Screen.width/2 - height/2 , distance - mobility + 40, height, height);	
		
		close.color = new Color(0.17058824F, 0.17058824F, 0.16862746F, 1);
		
		TU.enabled = false;
		MP.enabled = false;
				
		StartCoroutine(IconsEntry());
		
	}
	
	
	
	// Update is called once per frame
	void Update () {	
		
		
		// Recomputed every frame so that changes to mobility made by the running coroutines show
		// up on screen.
		IconaConnect.pixelInset = 		new Rect(Screen.width/2 - width/2 + mobility, 		6*distance, 	width, height);
		IconaNoAds.pixelInset 	 = 		new Rect(Screen.width/2 - width/2 + mobility, 		5*distance, 	width, height);	
		IconaMoreApps.pixelInset = 		new Rect(Screen.width/2 - width/2 - mobility, 		4*distance, 	width, height);	
		IconaTutorial.pixelInset = 		new Rect(Screen.width/2 - width/2 - mobility, 		3*distance, 	width, height);
		close.pixelInset = new Rect(Screen.width/2 - height/2, distance - mobility + 40, height, height);
		
		
		
		
		// Every hit test runs on the same press, so overlapping icons could trigger more than one
		// action.
		if(isclickable && Input.GetMouseButtonDown (0)) {						
			if(close.HitTest(Input.mousePosition)) { 		
				StartCoroutine(Iconsexit());
			}
			if(IconaTutorial.HitTest(Input.mousePosition)) {					
				StartCoroutine(IconsexitToTut());
			}
			if(IconaConnect.HitTest(Input.mousePosition)) {						
				isclickable = false;				
				GameObject diagFB = Instantiate(faceBook) as GameObject;
				diagFB.name = "FaceBookDialog";				
			}
			if(IconaMoreApps.HitTest(Input.mousePosition)) {					
				Application.OpenURL("https://play.google.com/store/apps/developer?id=Example%20Studio&hl=it");
			}
			if(IconaNoAds.HitTest(Input.mousePosition)) {						 
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.tump&hl=it");
			}
			
		}
		
		
	}
		
	
	/// <summary>
	/// Pops the top bar back, hides TU and MP, then adds 50 to mobility on each of 16 frames (i
	/// goes up by 25 to 400). The object itself is not destroyed.
	/// </summary>
	IEnumerator Iconsexit() {		
		int i = 0;		
		GameObject.Find ("TopBar").GetComponent<topBarController>().popBack();
		
		TU.enabled = false;
		MP.enabled = false;
		
		while(i<400) {			
			mobility += 50;
			i+=25;			
			yield return false;
		}		
		
		
	}
	
	
	/// <summary>
	/// This first slides the icons out, then hides TU, and 0.2 s later hides MP. After that it
	/// fades the Configurazioni texture out, starting from alpha 0.5 whatever its current alpha is.
	/// </summary>
	IEnumerator IconsexitToTut() {		
		int i = 0;		
		while(i<400) {			
			mobility += 50;
			i+=25;			
			yield return false;
		}
		TU.enabled = false;
		yield return new WaitForSeconds(0.2F);
		MP.enabled = false;
		
		GUITexture Tump = GameObject.Find("Configurazioni").GetComponent<GUITexture>();
		float a = .5F;
	
		
		// Alpha drops by 0.05 per frame, so the fade takes about ten frames.
		while(a>0){
			a -= 0.05F;
			Tump.color = new Color(Tump.color.r, Tump.color.g, Tump.color.b, a);
			yield return false;
		}
		
		yield return new WaitForSeconds(0.5F);
		
		// The tutorial is spawned only after the fade and a 0.5 s pause. Then the level screen and
		// this panel are destroyed.
		GameObject tut = Instantiate(TutorialPrefab) as GameObject;
		tut.name = "Tutorial";
		Destroy (GameObject.Find("Level Screen"));
		Destroy (this.gameObject);		
		
	}
	
	
	/// <summary>
	/// Lowers mobility by 20 on each of 20 frames, taking it from 400 to 0, and only then shows TU
	/// and MP.
	/// </summary>
	IEnumerator IconsEntry() {		
		int i = 0;		
		while(i<400) {			
			mobility -= 20;
			i+=20;			
			yield return false;
		}
		
		float TUMPHeight = GameObject.Find ("Configurazioni").GetComponent<GUITexture>().pixelInset.y;
		
		// TU and MP sit side by side, meeting at the screen's center, with their tops aligned to
		// the bottom of the Configurazioni texture.
		TU.pixelInset = new Rect (Screen.width/2 - height, TUMPHeight - height, height, height);	
		MP.pixelInset = new Rect (Screen.width/2, TUMPHeight - height, height, height);	
		TU.enabled = true;
		MP.enabled = true;	
	}
	
}
