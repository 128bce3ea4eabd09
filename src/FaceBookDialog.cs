/*
 * Shows a centred IMGUI window tied to SocialManager's permission state. Until permissionGranted
 * is true, it offers a no button that closes the dialog and a yes button that calls Login. Once
 * permission is granted, buttonClicked switches the window to its finished texture with a single
 * button that closes it. Closing re-enables clicks on the ConfigurationMenu's
 * ConfigurationController.
 */
using UnityEngine;

public class FaceBookDialog : MonoBehaviour {
	
	private Rect windowRect;
	
	
	// texturing/skinning stuff
	public Font font;
	public Texture2D windowTexture;
	public Texture2D windowTextureFinished;
	public Texture yesButton; //image for control
	public Texture noButton; //image for control
	
	
	private bool buttonClicked;
	
	private GUIStyle windowStyle;
	private GUIStyle buttonStyle;
	
	private float width;
	private float height;
	private float alpha;
	
	private SocialManager socialManager;

	// Use this for initialization
	void Start () {
		socialManager = GameObject.Find("SocialManager").GetComponent<SocialManager>();
		
		// The window is 1/1.3 of the screen width, and its height keeps windowTexture's aspect
		// ratio. A 1300 px screen gives a width of 1000, and a 500×400 texture then gives a height
		// of 800.
		width = (Screen.width) / 1.3f;
		height = (windowTexture.height * width) / windowTexture.width;
		windowRect= new Rect(
			Screen.width/2-(width/2), Screen.height/2-(height/2), width, height
		);
	}
	
	void Update() {
		if (socialManager.permissionGranted) {		
			buttonClicked = true;
		}
	}
	
	void OnGUI () {
		// Styles are rebuilt on every OnGUI call, and the background follows permissionGranted
		// each time.
		windowStyle = new GUIStyle();
		windowStyle.font = font;
		if (!socialManager.permissionGranted) {
			windowStyle.normal.background = windowTexture;
		} else {
			windowStyle.normal.background = windowTextureFinished;
			buttonClicked = true;
		}
		windowStyle.alignment = TextAnchor.UpperCenter;
		windowStyle.padding = new RectOffset(0,0,20,0);
		
		buttonStyle = new GUIStyle();
		buttonStyle.border = new RectOffset(0,0,0,0);
		
		// GUI.Window returns the window rectangle, which is stored back so the next call uses it.
		windowRect = GUI.Window(0, windowRect, MakeWindow, string.Empty, windowStyle);
	}
	
	void MakeWindow(int windowID) {
		GUI.backgroundColor = new Color(0.5f,0.5f,0.5f,1);
		GUI.color = Color.white;
			
		// Button rects are relative to the window: both sit 140 px above its bottom and are a
		// sixth of its width square, with no at one third and yes at half the width.
		if(!buttonClicked&&GUI.Button(new Rect(width/3, height-140, width/6, width/6),noButton,buttonStyle)){ 
			GameObject.Find("ConfigurationMenu").GetComponent<ConfigurationController>().isclickable = true;
			Destroy (gameObject);
		}
	
		if(!buttonClicked&&GUI.Button(new Rect(width/2, height-140, width/6, width/6),yesButton,buttonStyle)){ 
			if (!socialManager.permissionGranted) {
				GameObject.Find("SocialManager").GetComponent<SocialManager>().Login();
			} else {
				windowStyle.normal.background = windowTextureFinished;
				buttonClicked = true;
			}				
		}
		
		// buttonClicked is only ever set to true, so once set, only this centred closing button
		// remains.
		if (buttonClicked) {
			if (GUI.Button(new Rect(width/2-width/12, height-140, width/6, width/6),yesButton,buttonStyle)){
				Destroy (gameObject);
				GameObject.Find("ConfigurationMenu").GetComponent<ConfigurationController>().isclickable = true;
			}
		}
		
	}
	
	private Texture2D MakeTex(int width, int height, Color col) {
		 Color[] pix = new Color[width * height];
     	 for(int i = 0; i < pix.Length; ++i) {
        	pix[i] = col;
     	 }
    	 Texture2D result = new Texture2D(width, height);
     	 result.SetPixels(pix);
    	 result.Apply();
    	 return result;
	}
}
