/*
 * Runs a publish prompt on a GUITexture it adds to itself, tracked by fase. In phase 0 it asks for
 * confirmation; phase 1 shows a publishing texture and a loader after calling RegularPost; phases
 * 2 and 3 show the outcome. Update maps fase to the texture each frame, and OnGUI draws buttons
 * only in phases 0, 2 and 3. The public allRight and allWrong remove the loader and set the
 * outcome phase. Leaving re-enables taps on the end window and destroys the dialog.
 */
using UnityEngine;

public class FacebookPostDialog : MonoBehaviour {
	
	public Texture2D sureToPublish;
	public Texture2D publishing;
	public Texture2D alright;
	public Texture2D alWrong;
	
	public Texture okButton;
	public Texture cancelButton;
	
	public GameObject loader;
	
	private GUITexture myText;
	private SocialManager socialManager;
	private float width;
	private float height;
	private Rect windowRect;
	private int fase;
	
	private PunteggioHandler punteggio;
	private GameEngine gameController;
	private GameObject loaderClone;

	// Use this for initialization
	void Start () {
		socialManager = GameObject.Find("SocialManager").GetComponent<SocialManager>();
		punteggio = GameObject.Find("Punteggio").GetComponent<PunteggioHandler>();
		gameController = GameObject.Find("GameMaster").GetComponent<GameEngine>();
		
		width = Screen.width/1.3f;
		height = sureToPublish.height * width / sureToPublish.width;
		// The inset is offset by half its size, so the texture is centred on this object's
		// position.
		windowRect = new Rect(-width/2,-height/2,width,height);
		fase = 0;
		myText = gameObject.AddComponent<GUITexture>();
		myText.pixelInset = windowRect;
		myText.texture = sureToPublish;
		Debug.Log(Screen.width);
	}
	
	private void publish() {
		// Sends the score and level as strings, then shows the loader. Phase 1 draws no buttons,
		// so the dialog waits for allRight or allWrong.
		socialManager.RegularPost(punteggio.punteggioValue.ToString(), gameController.level.ToString());
		fase = 1; //loader
		loaderClone = Instantiate(loader) as GameObject;
	}
	
	private void cancel() {
		// Finds the end window by its instantiated name and lets it take taps again.
		GameObject.Find("EndGameWindow(Clone)").GetComponent<EndWindowController>().clickable = true;
		Destroy(gameObject);
	}
	
	public void allRight() {
		Destroy(loaderClone);
		fase = 2;
	}
	
	public void allWrong() {
		Destroy(loaderClone);
		fase = 3;
	}
	
	void OnGUI () {
		if (fase == 0) {
			GUIStyle buttonStyle = new GUIStyle();
			buttonStyle.border = new RectOffset(0,0,0,0);
			
			// Cancel and OK sit side by side, centred on the screen, each a sixth of the window
			// width square. Their top edge is a quarter of the window width below the screen's
			// middle.
			if(GUI.Button(new Rect(Screen.width/2f-width/6, Screen.height/2+width/4, width/6, width/6),cancelButton,buttonStyle)){ 
				cancel();
			}
			if(GUI.Button(new Rect(Screen.width/2f, Screen.height/2+width/4, width/6, width/6),okButton,buttonStyle)){ 
				publish();
			}			
		}
		if (fase == 2 || fase == 3 ) {
			GUIStyle buttonStyle = new GUIStyle();
			buttonStyle.border = new RectOffset(0,0,0,0);
			
			// In the outcome phases a single OK button, centred at the same height, closes the
			// dialog.
			if(GUI.Button(new Rect(Screen.width/2f-width/12, Screen.height/2+width/4, width/6, width/6),okButton,buttonStyle)){
				GameObject.Find("EndGameWindow(Clone)").GetComponent<EndWindowController>().clickable = true; 
				Destroy(gameObject);
			}	
		}
	}
	
	// Update is called once per frame
	void Update () {
		switch (fase) {
			case 0:
				myText.texture = sureToPublish;
			break;
			case 1:
				myText.texture = publishing;
			break;
			case 2:
				myText.texture = alright;
			break;
			case 3:
				myText.texture = alWrong;
			break;
		}
	}
}
