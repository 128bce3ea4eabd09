/*
 * Controls one colored dot in the game grid. On start it claims its MatrixBuilder cell.
 * FixedUpdate then runs a phase machine: fade in, stay lit for highlightedTime, fade out, then
 * expire. A timely click is checked against GameEngine.ColorList[0], the next expected color, and
 * the outcome moves the score, combo, sounds and win or loss through GameController and
 * PunteggioHandler.
 */
using UnityEngine;

public class DotBehaviour : MonoBehaviour {
	
	public float speed;
	public Color dotColor;	
	public int myX, myY;
	public float highlightedTime = 1;		
	public GUITexture explodingText;
	public Texture emptyCirlce;
	private float alpha;
	private float T;
	private bool fade;	
	/// <summary>
	/// Phase 0 fades in, 1 holds, 2 fades out, 3 expires, and 4 means frozen after a correct click.
	/// Phase 4 matches no branch in FixedUpdate and blocks CheckHit.
	/// </summary>
	public int Phase;
	private MatrixBuilder matrix;	
	private GUITexture myTexture;
	private GameController gameController;
	private GameEngine gameEngine;	private SoundGenerator soundGenerator;
	private PunteggioHandler punteggio;
	
	
	
	// Use this for initialization
	void Start () {
		T = 0;				
		alpha = 0.3F;
		matrix = GameObject.Find("Matrix").GetComponent<MatrixBuilder>();	
		gameController = GameObject.Find("Game").GetComponent<GameController>();
		myTexture = gameObject.GetComponent<GUITexture>();	
		myTexture.pixelInset = matrix.MatrixPositions[myX,myY];
		gameObject.guiTexture.pixelInset = matrix.MatrixPositions[myX,myY];
		matrix.MatrixOccupied[myX,myY] = true;						
		gameEngine = GameObject.Find ("GameMaster").GetComponent<GameEngine>();
		soundGenerator = GameObject.Find ("SoundController").GetComponent<SoundGenerator>();
		punteggio = GameObject.Find ("Punteggio").GetComponent<PunteggioHandler>();
	}
	
	void FixedUpdate() {	
		if(Phase == 0) {
			// Alpha starts at 0.3 and rises by speed each fixed step. With speed 0.2 it goes 0.5,
			// 0.7, 0.9, 1.1, so the dot leaves phase 0 after four steps.
			alpha += speed;
			myTexture.color = new Color(dotColor.r,dotColor.g,dotColor.b,alpha); 
			if(alpha>1F) {
				Phase++;	
			}
		}
		
		if(Phase == 1) {
			alpha = 1F;
			myTexture.color = new Color(dotColor.r,dotColor.g,dotColor.b,alpha); 
			// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so T counts real
			// seconds of the hold.
			T += Time.deltaTime;
			if(T > highlightedTime) {
				Phase++;
			}			
		}
		if(Phase == 2) {				
			
			alpha -= speed;
			myTexture.color = new Color(dotColor.r,dotColor.g,dotColor.b,alpha);
			if(alpha < 0) {
				Phase++;
			}
			
		}
		// An expired dot frees its grid cell. If its color was the one expected next, the player
		// loses 20 points and the combo resets.
		if(Phase == 3) {
			gameController.highLigthedColors.Remove(dotColor);
			matrix.MatrixOccupied[myX,myY] = false;		
			
			
			if(dotColor == gameEngine.ColorList[0]) {
				punteggio.setValue(punteggio.punteggioValue - 20);
				punteggio.combo = 0;
			}
				
			// Destroy waits for the end of the frame; disabled, a second fixed step in this frame
			// cannot expire the dot again.
			enabled = false;
			Destroy(gameObject);
		}		
	}
	
	// Update is called once per frame
	void Update () {
		CheckHit();	
		
	}
	
	/// <summary>
	/// This marks a correctly clicked dot. It is dimmed to alpha 0.2 and given a child copy without
	/// its own behaviour, showing the empty-circle texture in full color. The dot then leaves the
	/// highlighted list and joins correctSpheres.
	/// </summary>
	public void FreezeDot() {
		myTexture.color = new Color(dotColor.r, dotColor.g, dotColor.b, 0.2F);	
		
		GameObject outline = Instantiate(gameObject) as GameObject;
		Destroy (outline.GetComponent<DotBehaviour>());
		outline.name = "Teodoro";
		outline.transform.parent = gameObject.transform;
		outline.transform.position = new Vector3(gameObject.transform.position.x, 
			                                   gameObject.transform.position.y,
			                                   gameObject.transform.position.z + 1);
		outline.guiTexture.texture = emptyCirlce;				
		outline.guiTexture.color = new Color(dotColor.r, dotColor.g, dotColor.b, 1);			
		Phase = 4;	
		
		gameController.highLigthedColors.Remove(dotColor);		
		
		gameController.correctSpheres.Add(gameObject);			
		
		// This clone is made after the outline was parented, so it also copies the outline child.
		// Its DotBehaviour is disabled and it gets ExplodeBubble.
		GameObject copia = Instantiate(gameObject) as GameObject;
		copia.GetComponent<DotBehaviour>().enabled = false;	
		copia.name = "Copia";
		
		copia.AddComponent<ExplodeBubble>();
		
	}
	
	
	void CheckHit() {			
		if(Phase !=4)
		if(Input.GetMouseButtonDown (0)) {														
			if(myTexture.HitTest(Input.mousePosition)) {
				
				if(dotColor == gameEngine.ColorList[0]) {					
					// The first correct hit in a combo scores nothing. The second adds 40 and the
					// third adds 60, which is 20 times the combo.
					punteggio.combo++;
					if(punteggio.combo > 1) 
						punteggio.setValue(punteggio.punteggioValue + (20*punteggio.combo));					
					FreezeDot();														
					// The sound index is the number of colors already cleared from ColorList.
					soundGenerator.PlaySequenceNumber(gameEngine.ColorListOriginal.Count - gameEngine.ColorList.Count);										
					// When the cleared color was the last one in the list, it stays in ColorList
					// and the round is won instead.
					if(gameEngine.ColorList.Count > 1){
						gameEngine.ColorList.Remove(gameEngine.ColorList[0]);						
					}else {
						punteggio.FadeOut();
						gameController.YouWin();
					}
				}				
				else {
					punteggio.FadeOut();
					gameController.YouLoose();
				}				
			}
		}		
	}	
}
