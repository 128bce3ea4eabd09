/*
 * Runs the game's screen flow and saves progress. Awake creates a star file for each missing level
 * from 1 to 99, makes sure the saved level is at least 1, spawns the intro and checks for a
 * handheld device. Screens are swapped by finding objects by name. LevelUp destroys "Game" and
 * builds the level screen, which resets the color lists and the Matrix and starts the sound
 * sequence. CreateSequence and RepeatSequence replace "Level Screen" with a "Sequencer", and
 * PlayTump replaces the sequencer with "Game". Progress is kept in text files under the persistent
 * data path: one holds the highest level, and one per level holds stars and points separated by a
 * space.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class GameEngine : MonoBehaviour {
	
	public GameObject intro;
	public int level;
	public GameObject LevelScreenPrefab;
	public GameObject SequencerPrefab;
	public GameObject TumpGame;
	public List<Color> ColorList;
	/// <summary>
	/// RepeatSequence rebuilds ColorList as a copy of this list, so a replay starts again from the
	/// stored colors.
	/// </summary>
	public List<Color> ColorListOriginal;
	
	
	public bool isMobile;
	
	// Use this for initialization
	void Awake () {

		iPhoneSettings.screenCanDarken = false;
		//DestroyMood
		if (GameObject.Find("Mood")){
			Destroy(GameObject.Find("Mood"));
		}

		
		//read the stars
		for (int i=0; i<99; i++) {
			// The results are discarded; for each level with no file, ReadStar creates one holding
			// "0 0".
			ReadStar((i+1).ToString());	
		}
		
		//read the level
		level = ReadLevel();
		// ReadLevel returns 0 when no level file exists, so 0 marks a first run and the file is
		// created holding 1.
		if (level==0){
			level = 1;
			writeLevelOnFile(level);
		}
		
		
		//instantiate the INTRO
		GameObject intro_obj = Instantiate(intro) as GameObject;
		intro_obj.name = "Intro";
		ColorList = new List<Color>();
		
	    
		if (SystemInfo.deviceType == DeviceType.Handheld){
			isMobile = true;
		}else{
			isMobile = false;	
		}
		
		
	}
	
	
	public void RestartIntro(){
		Debug.Log("Restarting" );
		GameObject intro_obj = Instantiate(intro) as GameObject;
		intro_obj.name = "Intro";
		// Only ColorList is cleared here; ColorListOriginal is kept.
		ColorList = new List<Color>();
		GameObject.Find ("Matrix").GetComponent<MatrixBuilder>().resetPositions();
	
	}
	
	void Update(){
		
		if(Input.GetKeyDown(KeyCode.Escape)){
			Application.Quit();
		}
		
	}
	
	public void LevelUp(){
		
		level ++;
		
		Destroy(GameObject.Find ("Game"));
		
		// The level is written only when it passes the stored one, so replaying an earlier level
		// never lowers saved progress.
		if ( level > ReadLevel()){
			writeLevelOnFile(level);
		}
		
		CreateLevelScreen();
		
	}
	
	
	public void CreateLevelScreen(){
		//Destroy intro
		if (GameObject.Find ("Intro")){
			Destroy (GameObject.Find ("Intro"));
		}
		
		
		ColorList = new List<Color>();
		ColorListOriginal = new List<Color>();
		GameObject.Find ("Matrix").GetComponent<MatrixBuilder>().resetPositions();
		GameObject levelscreen_obj = Instantiate(LevelScreenPrefab) as GameObject;
		GameObject.Find ("SoundController").GetComponent<SoundGenerator>().InitializeSequence(LevelIndicator(level));
		levelscreen_obj.name = "Level Screen";
	}
	
	public int LevelIndicator(int level){
		
		// Rises by one every three levels, starting at 3: level 1 gives (1-0)/3+3 = 3, level 3
		// gives (3-2)/3+3 = 3, and level 4 gives (4-0)/3+3 = 4.
		return ((level - (level-1)%3)/3) + 3 ;
	}
	
	
	public void CreateLevelScreenandRepeat(){
		
		GameObject levelscreen_obj = Instantiate(LevelScreenPrefab) as GameObject;
		// The error flag is set 0.1 seconds later through SetErrorOnLevelScreen rather than
		// straight away.
		Invoke("SetErrorOnLevelScreen", 0.1f);
		levelscreen_obj.name = "Level Screen";
		
		
	}
	
	private void SetErrorOnLevelScreen(){
		
		GameObject.Find ("cerchioLivello").GetComponent<LevelSelfCentering>().error = true;
		
	}
	
	
	public void PlayTump(){
		Destroy (GameObject.Find ("Sequencer"));
		GameObject gameobj = Instantiate(TumpGame) as GameObject;
		gameobj.name = "Game";
	}
	
	public void CreateSequence(){
		
		Destroy (GameObject.Find ("Level Screen"));
		
		GameObject gameobj = Instantiate(SequencerPrefab) as GameObject;
		gameobj.name = "Sequencer";
		gameobj.GetComponentInChildren<SequencerDotScript>().CreateOriginalSequence();
		
	}
	
	public void RepeatSequence(){
		
		Destroy (GameObject.Find ("Level Screen"));
		// A fresh list is filled, so changes to ColorList during the replay leave
		// ColorListOriginal unchanged.
		ColorList = new List<Color>();
		for (int i = 0; i < ColorListOriginal.Count; i++){
			ColorList.Add(ColorListOriginal[i]);
		}
		
		Destroy (GameObject.Find ("Game"));
		
		GameObject gameobj = Instantiate(SequencerPrefab) as GameObject;
		gameobj.name = "Sequencer";
		gameobj.GetComponentInChildren<SequencerDotScript>().RepeatSequence();
		
	}
	
	
	
	//write on file the Level
	public void writeLevelOnFile(int level){
		
		string filePath = Application.persistentDataPath + "/" + "TumpLevel.txt";
		
		string theContent = string.Empty;
		
		if ( File.Exists(filePath) ){
        
			try{
				using ( StreamReader sr = new StreamReader(filePath)){
				theContent = sr.ReadToEnd();
				}
			}
			catch (System.Exception ex){
				
				Debug.Log ("The file could not be read:" + ex.Message);
			}
			
			// Overwrites only when the stored level is lower, so the file always keeps the highest
			// level reached.
			if (int.Parse(theContent) < level){
					File.WriteAllText(filePath, level.ToString());
			}
			
		} else {
			File.WriteAllText(filePath, level.ToString());
		}
		
	}
	
	//write on file the Stars
	public void writeStarsOnFile(string onLevel, string starNumber, string points){
		
		string filePath = Application.persistentDataPath + "/" + "StarJson" + onLevel + ".txt";
		
		string theContent = string.Empty;
		
		if ( File.Exists(filePath) ){
        
			try{
				using ( StreamReader sr = new StreamReader(filePath)){
				theContent = sr.ReadToEnd();
				}
			}
			catch (System.Exception ex){
				
				Debug.Log ("The file could not be read:" + ex.Message );
			}
			
			// If the read failed or the file is empty, the file is left unchanged.
			if(theContent != string.Empty){
			
				string[] data = theContent.Split(' ');
				
				// Stars and points are each kept at their own maximum: stored "2 150" with new
				// values 1 and 200 becomes "2 200".
				if ( int.Parse(data[0])<int.Parse(starNumber)){
					data[0] = starNumber;
				}
				
				if ( int.Parse(data[1])<int.Parse(points)){
					data[1] = points;
				}
				
				string starNumberPlusPoints = data[0] + " " + data[1];

				File.WriteAllText(filePath, starNumberPlusPoints);
				Debug.Log ("write " + starNumberPlusPoints + " on file" + filePath);
				
			}
		} else {
			// A missing file is created holding "0 0", and the passed values are not written on
			// this call.
			string starNumberPlusPoints = "0" + " " + "0";
			File.WriteAllText(filePath, starNumberPlusPoints);
		}
		
		
			
	}
	
	
	
	
	//read the file to know the level
	public int ReadLevel(){
		
		string filePath = Application.persistentDataPath + "/" + "TumpLevel.txt";
		string theContent = string.Empty;
		
		if ( File.Exists(filePath) ){
        
			try{
				using ( StreamReader sr = new StreamReader(filePath)){
				theContent = sr.ReadToEnd();
				}
			}
			catch (System.Exception ex){
				
				Debug.Log ("The file could not be read:" + ex.Message );
				// A failed read is treated as level 0.
				theContent = "0";
			}
			
			return int.Parse(theContent);
			
		}

		Debug.Log ("File Doesn't Exist" );
		return 0;
		
	}
	
	//read the Stars of the requested level
	public int[] ReadStar(string onLevel){
		
		string filePath = Application.persistentDataPath + "/" + "StarJson" + onLevel + ".txt";
		string theContent = string.Empty;
		
		if ( File.Exists(filePath) ){
        
			try{
				using ( StreamReader sr = new StreamReader(filePath)){
				theContent = sr.ReadToEnd();
				}
			}
			catch (System.Exception ex){
				
				Debug.Log ("The file could not be read:" + ex.Message );
				// A failed read is treated as zero stars and zero points.
				theContent = "0 0";
			}
			
			// The content is expected to be "stars points"; index 0 holds the stars and index 1
			// the points.
			string[] data = theContent.Split(' ');
			int[] starsPlusPoints = new int[2];
			starsPlusPoints[0] = int.Parse(data[0]);
			starsPlusPoints[1] = int.Parse(data[1]);

			
			return starsPlusPoints;
			
		}

		Debug.Log ("File Doesn't Exist" );
		
		writeStarsOnFile(onLevel, "0", "0");
		
		int[] starsPlusPoints2 = new int[2];
		starsPlusPoints2[0] = 0;
		starsPlusPoints2[1] = 0;
		
		
		return starsPlusPoints2;
		
		
	}
	
}
