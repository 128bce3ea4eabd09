/*
 * Plays the coloured-dot memory sequence. CreateOriginalSequence builds a new sequence for the
 * current level, picks colours and matching sounds, and stores them in GameEngine. RepeatSequence
 * replays the stored colours with the sounds already held in SoundGenerator. Both fade the dot in
 * and out for each step, count the score display up by 100 per step and call GameEngine.PlayTump
 * at the end. Repeating needs a prior creation, so that ColorList and the session sounds hold at
 * least as many entries as the level's length.
 */
using UnityEngine;
using System.Collections;

public class SequencerDotScript : MonoBehaviour {
	
	GUITexture myTexture;
	int seqLenght;
	private GameEngine gameEngine;
	private Colors colorController; 
	private SoundGenerator soundGenerator;
	private PunteggioHandler punteggio;

	
	// Use this for initialization
	void Start () {
		soundGenerator = GameObject.Find ("SoundController").GetComponent<SoundGenerator>();
	}

	/// <summary>
	/// Looks up every collaborator on each call, so it does not depend on Start having run.
	/// </summary>
	public void CreateOriginalSequence(){
		
		soundGenerator = GameObject.Find ("SoundController").GetComponent<SoundGenerator>();
		punteggio = GameObject.Find ("Punteggio").GetComponent<PunteggioHandler>();
		myTexture = GetComponent<GUITexture>();
		colorController = GameObject.Find ("ColorController").GetComponent<Colors>();
		myTexture.pixelInset = new Rect (Screen.width/2 - 100, Screen.height/2 - 100, 200, 200);
		gameEngine = GameObject.Find ("GameMaster").GetComponent<GameEngine>();
		seqLenght = LevelIndicator (gameEngine.level);
		Color levelColor = colorController.GetColorForLevel (gameEngine.level);
		// Multiplies each channel by 1/255 in float maths, so a channel of 255 becomes 1 and 51
		// becomes 0.2.
		levelColor = new Color(levelColor.r * 1 / 255, levelColor.g * 1 / 255, levelColor.b * 1 / 255,1);
		punteggio.SetColorAndFadeIn (levelColor);
		StartCoroutine (CreateSequence ());
		
	}

	public void RepeatSequence(){
		
		soundGenerator = GameObject.Find ("SoundController").GetComponent<SoundGenerator>();
		punteggio = GameObject.Find ("Punteggio").GetComponent<PunteggioHandler>();
		myTexture = GetComponent<GUITexture>();
		colorController = GameObject.Find ("ColorController").GetComponent<Colors>();
		myTexture.pixelInset = new Rect (Screen.width/2 - 100, Screen.height/2 - 100, 200, 200);
		gameEngine = GameObject.Find ("GameMaster").GetComponent<GameEngine>();
		seqLenght = LevelIndicator (gameEngine.level);
		Color levelColor = colorController.GetColorForLevel (gameEngine.level);
		levelColor = new Color (levelColor.r * 1 / 255, levelColor.g * 1 / 255,
		                        levelColor.b * 1 / 255, 1);
		punteggio.SetColorAndFadeIn (levelColor);
		StartCoroutine (RepeatSequenceIterator ());
		
	}
	
	// Update is called once per frame
	void Update () {
	

		
	}

	IEnumerator RepeatSequenceIterator(){
		float alpha = 0;

		// Set directly to 0 so that the setValue calls below count up from 0, rather than down
		// with coin sounds.
		punteggio.punteggioValue = 0;
		
		seqLenght = LevelIndicator (gameEngine.level);
		
		for(int i = 0; i < seqLenght; i++){
			
			Color RealCol = gameEngine.ColorList[i];
			
			punteggio.setValue ((i + 1) * 100);
			soundGenerator.PlaySequenceNumber(i);
			
			while(alpha < 1){
				alpha += 0.1f;
				myTexture.color = new Color(RealCol.r,RealCol.g,RealCol.b, alpha);
				yield return false;
			}
			
			yield return new WaitForSeconds(0.5F);
			
			while(alpha > 0){
				alpha -= 0.1f;
				myTexture.color = new Color(RealCol.r,RealCol.g,RealCol.b, alpha);
				yield return false;
			}
			
			
		}
		gameEngine.PlayTump ();


	}
	
	IEnumerator CreateSequence(){
		
		bool triple = false;
		float alpha = 0;
		punteggio.punteggioValue = 0;
		
		seqLenght = LevelIndicator (gameEngine.level);
		
		soundGenerator.InitializeSequence (seqLenght);
		
		for(int i = 0; i < seqLenght; i++){
			
			punteggio.setValue ((i + 1) * 100);
			
			Color col = colorController.GetColorMatrixForLevel (gameEngine.level);
			
			// Halves each channel of the drawn colour; this halved colour is the one stored and
			// compared.
			Color RealCol = new Color(col.r / 2, col.g / 2, col.b / 2,1);
			if (triple) {
				Debug.Log ("Triple");
				// The previous two steps matched, so colours are redrawn until they differ from
				// the last one; this keeps three equal colours from appearing in a row.
				while (RealCol == gameEngine.ColorList[i-1]){
					
					col = colorController.GetColorMatrixForLevel (gameEngine.level);
					RealCol = new Color(col.r / 2, col.g / 2, col.b / 2,1);
				}
				
				triple = false;
			}
			// Flags a pair of equal colours; ColorList[i-1] is the previous step's colour only if
			// ColorList started empty.
			if (i > 0 && RealCol == gameEngine.ColorList[i-1]) {
				triple = true;
			} 
			
			if (i == 0) {
				soundGenerator.AddNewSoundToSequence ( i);
			} else {

				int j = 0;
				bool added = false;
				
				// A colour seen before reuses the sound of its earlier position (the last match
				// when there are several), so equal colours always share a sound; a colour with no
				// match draws a new, unused sound.
				foreach (Color C in gameEngine.ColorList) {
					
					if (C == RealCol) {
						
						soundGenerator.AddSoundInPositionToSequence (j, i);
						added = true;

					}
					
					j++;

				}
				if (!added){
					soundGenerator.AddNewSoundToSequence(i);
				}

			}
			
			soundGenerator.PlaySequenceNumber(i);
			gameEngine.ColorList.Add(RealCol);
			gameEngine.ColorListOriginal.Add (RealCol);
			alpha = 0;
			
			while(alpha < 1){
				alpha += 0.1f;
				myTexture.color = new Color(RealCol.r,RealCol.g,RealCol.b, alpha);
				yield return false;
			}
			
			yield return new WaitForSeconds(0.5F);
			
			while(alpha > 0){
				alpha -= 0.1f;
				myTexture.color = new Color(RealCol.r,RealCol.g,RealCol.b, alpha);
				yield return false;
			}
			
			
		}
		gameEngine.PlayTump ();
	}
	
	
	/// <summary>
	/// Sequence length grows by one every three levels: levels 1–3 give 3, levels 4–6 give 4 and
	/// level 7 gives 5, e.g. level 4 gives (4-0)/3+3 = 4.
	/// </summary>
	int LevelIndicator(int level){
		
		return (level - (level - 1) % 3) / 3 + 3;
		
	}
	
	
}
