/*
 * Lays out an info screen of GUITexture icons sized from a third of the screen height, then slides
 * them in and out. Start places the top and centre icons 1000 pixels off-screen vertically and the
 * two text icons 1000 pixels off sideways, and hides the close icon. After one second, Update
 * shrinks TumpEntry by 50 per frame, then TumpEntry2, and shows the close icon once both reach 0.
 * Tapping it runs the same steps in reverse and ends by restarting the intro and destroying this
 * screen. Tapping the PlayTumpDotCom icon opens a web page.
 */
using UnityEngine;

public class InfoViewController : MonoBehaviour {
	
	private GUITexture IconaTump;
	private GUITexture IconaTumpNewGame;
	private GUITexture IconaMiroMex;
	private GUITexture IconaPlayTumpDotCom;
	private GUITexture IconaChiudiSchermata;
	
	private float newGameHeight;
	private float newGameWidth;
	private float PlayTumpDotComHeight;
	private float PlayTumpDotComWidth;
	private float ChiudiSchermataHeight;
	private float ChiudiSchermataWidth;
	
	private float slot;
	private float time;
	private float TumpEntry = 1000;
	private float TumpEntry2 = 1000;
	private bool entry = true;
	
	// Use this for initialization
	void Start () {
		time=Time.time;
		// Screen.height / 3 is integer division before the float store, so a height of 800 gives
		// 266, not 266.67.
		slot = Screen.height/3;
		
		IconaTump = GameObject.Find("icona_tump_colori").GetComponent<GUITexture>();
		IconaTumpNewGame = GameObject.Find("TumpNewGame").GetComponent<GUITexture>();
		IconaMiroMex = GameObject.Find("icona_miromex_azzur").GetComponent<GUITexture>();
		IconaPlayTumpDotCom = GameObject.Find("PlayTumpDotCom").GetComponent<GUITexture>();
		IconaChiudiSchermata = GameObject.Find("icona_chiudi_schermata").GetComponent<GUITexture>();
		
		
		IconaMiroMex.pixelInset = new Rect(Screen.width/2-slot/2,Screen.height/2-slot/2-TumpEntry,slot,slot);
		IconaTump.pixelInset = new Rect(Screen.width/2-slot/4,Screen.height-slot/1.7f+TumpEntry,slot/2,slot/2);
	
		newGameHeight = slot/3;
		// Keeps the icon's aspect ratio: an inset of 200 by 100 with newGameHeight 88.67 gives a
		// width of 177.33.
		newGameWidth = IconaTumpNewGame.pixelInset.width * newGameHeight / IconaTumpNewGame.pixelInset.height;
	
		IconaTumpNewGame.pixelInset = new Rect(Screen.width/2-newGameWidth/2-TumpEntry2,Screen.height-slot/2-newGameHeight*1.1f,newGameWidth,newGameHeight);
	
		PlayTumpDotComHeight = slot/6;
		PlayTumpDotComWidth = IconaPlayTumpDotCom.pixelInset.width * PlayTumpDotComHeight / IconaPlayTumpDotCom.pixelInset.height;
	
		IconaPlayTumpDotCom.pixelInset = new Rect(Screen.width/2-PlayTumpDotComWidth/2+TumpEntry2,(slot - PlayTumpDotComHeight*1.2f),PlayTumpDotComWidth,PlayTumpDotComHeight);
		
		
		ChiudiSchermataHeight = slot/6;
		ChiudiSchermataWidth = IconaChiudiSchermata.pixelInset.width * ChiudiSchermataHeight / IconaChiudiSchermata.pixelInset.height;
	
		// PlayTumpDotComHeight equals ChiudiSchermataHeight here, since both are slot / 6.
		IconaChiudiSchermata.pixelInset = new Rect(Screen.width/2-ChiudiSchermataWidth/2,slot/2 - PlayTumpDotComHeight*0.8f,ChiudiSchermataWidth,ChiudiSchermataHeight);
		
		IconaChiudiSchermata.enabled = false;
		IconaChiudiSchermata.color = new Color(0.17058824f,0.17058824f,43f/255f,1);
		}
		
		// Update is called once per frame
		void Update () {

		// Both offsets move in steps of 50, so each 1000-pixel slide takes 20 frames. TumpEntry2
		// starts only after TumpEntry reaches 0.
		if(Time.time - time > 1){
			if(entry){
				if(TumpEntry > 0){
					TumpEntry -= 50; 
				}else if(TumpEntry2 > 0){
					TumpEntry2 -= 50;
				}else{
					IconaChiudiSchermata.enabled = true;
				}
			}else{
				// On exit the order is reversed: the text icons leave first, then the top and
				// centre icons.
				if(TumpEntry2 < 1000){
					TumpEntry2 += 50;
				}else if(TumpEntry < 1000){
					TumpEntry += 50;
				}else{
					GameObject.Find("GameMaster").GetComponent<GameEngine>().RestartIntro();
					Destroy(gameObject);
				}
			}		
		}
		
		// Rebuilt every frame, so the new offsets take effect at once; the close icon never moves.
		IconaMiroMex.pixelInset = new Rect(Screen.width/2-slot/2,Screen.height/2-slot/2-TumpEntry,slot,slot);
		IconaTump.pixelInset = new Rect(Screen.width/2-slot/4,Screen.height-slot/1.7f+TumpEntry,slot/2,slot/2);

		IconaPlayTumpDotCom.pixelInset = new Rect(Screen.width/2-PlayTumpDotComWidth/2+TumpEntry2,(slot - PlayTumpDotComHeight*1.2f),PlayTumpDotComWidth,PlayTumpDotComHeight);

		IconaTumpNewGame.pixelInset = new Rect(Screen.width/2-newGameWidth/2-TumpEntry2,Screen.height-slot/2-newGameHeight*1.1f,newGameWidth,newGameHeight);
		
		if(Input.GetMouseButtonDown(0)){
			if(IconaChiudiSchermata.HitTest(Input.mousePosition)){
				entry = false;
				IconaChiudiSchermata.enabled = false;

				
			}
			if(IconaPlayTumpDotCom.HitTest (Input.mousePosition)){
				Application.OpenURL("http://www.game-site.example/");
			}
		}
	}
}
