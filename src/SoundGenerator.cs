/*
 * Acts as the central audio service. Each CreateAndPlay method spawns a child object whose
 * AudioSource plays one clip, and Update destroys each child once its audio stops, so one-shot
 * sounds clean themselves up. The looping mood track is created without a parent and is faded in
 * and out by coroutines instead. Start loads the tump and congratulation clips from Resources. The
 * session methods fill SuoniSessione with one clip per sequence step, which PlaySequenceNumber
 * plays back. PlayVictorySound also shows a matching phrase and a tap-to-continue prompt under the
 * Game object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundGenerator : MonoBehaviour {
	
	public AudioClip esplosione;
	public AudioClip Win;
	public AudioClip Tump;
	public AudioClip TumpFalling;
	public GameObject Complimenti;
	public AudioClip LevelSound;
	public AudioClip TendinaGiu;
	public AudioClip TendinaSu;
	public AudioClip CoinUp;
	public AudioClip CoinDown;
	public AudioClip CoinEnd;
	public AudioClip StarSound;
	public AudioClip LevelEntry;
	public AudioClip Touch;
	public AudioClip LightPulsation;
	public AudioClip MoodSound;
	public AudioClip ExitSound;
	public Texture TapToContinue;

	
	/// <summary>
	/// Filled in Start from the SuoniTump resource folder, which replaces anything assigned in the
	/// Inspector.
	/// </summary>
	public AudioClip[] SuoniTump;
	public AudioClip[] CongratulationSounds;
	/// <summary>
	/// Pool of tump clips not yet used in the current session; AddNewSoundToSequence draws from it
	/// without replacement.
	/// </summary>
	private List<AudioClip> ListaSuoni;
	/// <summary>
	/// Phrases shown on victory, indexed by the same random number that picks a clip from
	/// CongratulationSounds.
	/// </summary>
	private string[] frasiInSovraimpressione;
	private GameEngine gameEngine;
	private Colors colorController;

	/// <summary>
	/// Holds one clip per sequence step, indexed by step number; each Generate call or
	/// InitializeSequence rebuilds it.
	/// </summary>
	public AudioClip[] SuoniSessione;
	
	void Start(){

		AudioListener.volume = 0.5f;

		// LoadAll returns plain Objects that are cast one by one below, so a non-audio asset in
		// these folders makes the cast throw.
		Object[] suoniTump = Resources.LoadAll ("SuoniTump");
		Object[] SuoniCongratulazioni = Resources.LoadAll ("Congratulation");

		gameEngine = GameObject.Find ("GameMaster").GetComponent<GameEngine> ();
		colorController = GameObject.Find ("ColorController").GetComponent<Colors> ();
		
		initializeString ();

		SuoniTump = new AudioClip[suoniTump.Length];
		int i = 0;
		foreach (Object x in suoniTump) {
			SuoniTump[i] = (AudioClip)x;
			i++;
		}

		CongratulationSounds = new AudioClip[SuoniCongratulazioni.Length];
		int j = 0;
		foreach (Object y in SuoniCongratulazioni) {
			CongratulationSounds[j] = (AudioClip)y;
			j++;
		}

		
	}
	
	void initializeString(){
		
		frasiInSovraimpressione = new string[16];
		
		frasiInSovraimpressione[0] = "CONGRATULATIONS";
		frasiInSovraimpressione[1] = "ESPECTACULAR";
		frasiInSovraimpressione[2] = "FAVOLOSO";
		frasiInSovraimpressione[3] = "FORTISSIMO";
		frasiInSovraimpressione[4] = "GOOD JOB";
		frasiInSovraimpressione[5] = "GREAT";
		frasiInSovraimpressione[6] = "HIP HIP HURRA";
		frasiInSovraimpressione[7] = "INCREIBLE";
		frasiInSovraimpressione[8] = "MARAVILLOSO";
		frasiInSovraimpressione[9] = "NICE ONE";
		frasiInSovraimpressione[10] = "OH YEAH";
		frasiInSovraimpressione[11] = "SEI GRANDE";
		frasiInSovraimpressione[12] = "SPACCHI DI BRUTTO";
		frasiInSovraimpressione[13] = "VAYA";
		frasiInSovraimpressione[14] = "WAY TO GO";
		frasiInSovraimpressione[15] = "WELL DONE";
		
	}
	
	void Update()
	{
		// Each child is a one-shot player made by the methods below and is removed once its clip
		// finishes. Objects not parented here, such as the mood track, are left alone.
		foreach (Transform seq in this.gameObject.transform)
		{
			if (!seq.audio.isPlaying)
			{
				Destroy(seq.gameObject);
			}
		}
	}

	/// <summary>
	/// Every one-shot method follows this pattern: a named child with a fresh AudioSource, started
	/// at once and removed later by Update.
	/// </summary>
	public void CreateAndPlayWinSound(){
			
		GameObject temp = new GameObject();
		temp.name = "Win";
		temp.transform.parent = this.gameObject.transform;
		temp.AddComponent<AudioSource>();
		temp.audio.clip = Win;
		temp.audio.Play();		
	}
	
	public void CreateAndPlayWinExit(){
		
		GameObject temp = new GameObject();
		temp.name = "Exit";
		temp.transform.parent = this.gameObject.transform;
		temp.AddComponent<AudioSource>();
		temp.audio.clip = ExitSound;
		temp.audio.Play();		
	}


	public void CreateAndPlayTendina(){
		
		GameObject temp = new GameObject();
		temp.name = "Tendina";
		temp.transform.parent = this.gameObject.transform;
		temp.AddComponent<AudioSource>();
		temp.audio.clip = TendinaGiu;
		temp.audio.volume = 0.2f;
		temp.audio.Play();		
	}

	/// <summary>
	/// Starts at volume 0.01, optionally from a random point in the clip, loops and is ramped up by
	/// StartMoodIE. The caller gets the source back to control it.
	/// </summary>
	public AudioSource CreateAndPlayMood(bool random){
		
		GameObject temp = new GameObject();
		temp.name = "Mood";
		temp.AddComponent<AudioSource>();
		temp.audio.clip = MoodSound;
		temp.audio.volume = 0.01f;
		if (random)
			temp.audio.time = Random.Range(0, MoodSound.length);
		temp.audio.Play ();
		temp.audio.loop = true;
			
		StartCoroutine(StartMoodIE(temp.audio));
		return temp.audio;	
	}

	public void stopMood(){
		// Finds the first object named "Mood"; when none plays there is nothing to stop.
		if (GameObject.Find ("Mood"))
			StartCoroutine (StopMoodIE (GameObject.Find ("Mood").GetComponent<AudioSource> ()));

	}

	/// <summary>
	/// Lowers the volume by 0.01 per frame, so from 0.03 it reaches zero in about three frames, and
	/// then destroys the mood object.
	/// </summary>
	IEnumerator StopMoodIE(AudioSource mood){
			
		float volume = mood.volume;
			
		while (volume > 0) {
			volume -= 0.01f;			
			mood.volume = volume;
			yield return false;
		}
		Destroy (mood.gameObject);
	}
	
	/// <summary>
	/// Raises the volume by 0.0005 per frame up to 0.03; from the starting 0.01 this takes 40
	/// frames.
	/// </summary>
	IEnumerator StartMoodIE(AudioSource mood){
			
		float volume = mood.volume;				
			
		while (volume < 0.03f) {
			volume += 0.0005f;			
			mood.volume = volume;
			yield return false;
		}
		
	}	
	

	public void CreateAndPlayCoinUp(){
		
		GameObject temp = new GameObject();
		temp.name = "CoinUp";
		temp.transform.parent = this.gameObject.transform;
		temp.AddComponent<AudioSource>();
		temp.audio.clip = CoinUp;
		temp.audio.Play();		
	}
	
	public void CreateAndPlayCoinDown(){
		
		GameObject temp = new GameObject();
		temp.name = "CoinDown";
		temp.transform.parent = this.gameObject.transform;
		temp.AddComponent<AudioSource>();
		temp.audio.clip = CoinDown;
		temp.audio.Play();		
	}
	
	public void CreateAndPlayCoinEnd(){
		
		GameObject temp = new GameObject();
		temp.name = "CoinEnd";
		temp.transform.parent = this.gameObject.transform;
		temp.AddComponent<AudioSource>();
		temp.audio.clip = CoinEnd;
		temp.audio.Play();		
	}
	
	public void CreateAndPlayStarSound(){
		
		GameObject temp = new GameObject();
		temp.name = "StarSound";
		temp.transform.parent = this.gameObject.transform;
		temp.AddComponent<AudioSource>();
		temp.audio.clip = StarSound;
		temp.audio.Play();		
	}
	
	public void CreateAndPlayLevelEntry(){
		
		GameObject temp = new GameObject();
		temp.name = "LevelEntry";
		temp.transform.parent = this.gameObject.transform;
		temp.AddComponent<AudioSource>();
		temp.audio.clip = LevelEntry;
		temp.audio.Play();		
	}
	
	public void CreateAndPlayTouch(){
		
		GameObject temp = new GameObject();
		temp.name = "Touch";
		temp.transform.parent = this.gameObject.transform;
		temp.AddComponent<AudioSource>();
		temp.audio.clip = Touch;
		temp.audio.volume = 0.05f;
		temp.audio.Play();		
	}
	
	public void CreateAndPlayLightPulsation(){
		
		GameObject temp = new GameObject();
		temp.name = "LightPulsation";
		temp.transform.parent = this.gameObject.transform;
		temp.AddComponent<AudioSource>();
		temp.GetComponent<AudioSource>().volume = 0.05f;
		temp.audio.clip = LightPulsation;
		temp.audio.Play();		
	}
	

	
	public void CreateAndPlayTendinaReverse(){
		
		GameObject temp = new GameObject();
		temp.name = "TendinaReverse";
		temp.transform.parent = this.gameObject.transform;
		temp.AddComponent<AudioSource>();
		temp.audio.clip = TendinaSu;
		temp.audio.volume = 0.2f;
		temp.audio.Play();		
	}
	
	public void CreateAndPlayLevelSound(){
		
		// Skips the call while a LevelSound object exists, so repeated calls do not overlap. Once
		// the clip ends, Update removes the object and the sound can play again.
		if (!GameObject.Find ("LevelSound")) {
			GameObject temp = new GameObject ();
			temp.name = "LevelSound";
			temp.transform.parent = this.gameObject.transform;
			temp.AddComponent<AudioSource> ();
			temp.audio.clip = LevelSound;
			temp.audio.Play ();			
		}
	}
	
	public void CreateAndPlayTumpSound(){
		
		GameObject temp = new GameObject();
		temp.name = "Tump";
		temp.transform.parent = this.gameObject.transform;
		temp.AddComponent<AudioSource>();
		temp.audio.clip = Tump;
		temp.audio.Play();		
	}
	
	public void CreateAndPlayTumpFallingSound(){
		
		GameObject temp = new GameObject();
		temp.name = "TumpFalling";
		temp.transform.parent = this.gameObject.transform;
		temp.AddComponent<AudioSource>();
		temp.audio.clip = TumpFalling;
		temp.audio.Play();		
	}
	
	public void CreateAndPlaySound(){
		
		GameObject temp = new GameObject();
		temp.name = "Eslposione";
		temp.transform.parent = this.gameObject.transform;
		temp.AddComponent<AudioSource>();
		temp.audio.clip = esplosione;
		temp.audio.Play();		
	}
	
	
	public void PlayRandomSound(){
		
		GameObject temp = new GameObject();
		// The int Random.Range upper bound is exclusive, so every clip in SuoniTump can be picked.
		AudioClip randomClip = SuoniTump[Random.Range(0, SuoniTump.Length)];
		temp.name = randomClip.name;
		temp.transform.parent = this.gameObject.transform;
		temp.AddComponent<AudioSource>();
		temp.audio.clip = randomClip;
		temp.audio.volume = 0.5f;
		temp.audio.Play();
		
	}
	
	public void PlayVictorySound(){
		
		// Exclusive upper bound again, so any congratulation clip and its phrase can be chosen.
		int random = Random.Range(0, CongratulationSounds.Length);
		
		GameObject temp = new GameObject();
		
		// The congratulation text goes under Game, so it is removed with that object rather than
		// by Update.
		GameObject complimenti = Instantiate(Complimenti) as GameObject;
		complimenti.transform.parent = GameObject.Find("Game").transform;
		// The clip's index also picks the phrase, so CongratulationSounds must hold at most the 16
		// phrases.
		complimenti.GetComponent<GUIText>().text = frasiInSovraimpressione[random];
		Color c = colorController.GetColorForLevel (gameEngine.level);
		
		// Scales a 0–255 level colour to 0–1, e.g. 255 becomes 1.
		complimenti.GetComponent<GUIText>().color = new Color(c.r* 1 / 255, c.g* 1 / 255, c.b* 1 / 255,1);
		
		AudioClip randomClip = CongratulationSounds[random];
		temp.name = randomClip.name;
		temp.transform.parent = this.gameObject.transform;
		temp.AddComponent<AudioSource>();
		temp.audio.clip = randomClip;
		// A pitch of 1.5 plays the clip faster and higher.
		temp.audio.pitch = 1.5f;
		temp.audio.Play();
		
		createTapToContinue ();
		
	}

	private void createTapToContinue(){

		GameObject tapToContinue = new GameObject ();
		tapToContinue.AddComponent<GUITexture> ();
		tapToContinue.guiTexture.texture = TapToContinue;
		// With zero scale, the GUITexture's size comes only from pixelInset.
		tapToContinue.transform.localScale = new Vector3 (0, 0, 1);
		tapToContinue.transform.position = new Vector3 (0, 0, 12);
		tapToContinue.transform.parent = GameObject.Find ("Game").transform;
		Color lc = colorController.GetColorForLevel (gameEngine.level);
		// Dividing by 510 maps 0–255 onto 0–0.5, e.g. 255 becomes 0.5.
		tapToContinue.guiTexture.color = new Color(lc.r * 1 / 510, lc.g * 1 / 510, lc.b * 1 / 510, 1);

		// Keeps the texture's aspect ratio at a height of 35 pixels, e.g. a 200×50 texture becomes
		// 140 wide.
		float width = TapToContinue.width * 35 / TapToContinue.height;

		// Centred horizontally and placed 70 pixels above the bottom of the screen.
		tapToContinue.guiTexture.pixelInset = new Rect ((Screen.width - width) / 2, 70, width, 35);

	}
	
	/// <summary>
	/// Each step is drawn independently, so clips may repeat.
	/// </summary>
	public void GenerateSequence(int sequenceLenght){
		
		SuoniSessione = new AudioClip[sequenceLenght];
		
		for (int i = 0; i < sequenceLenght; i++){
			
			int rand = Random.Range(0, SuoniTump.Length);

			SuoniSessione[i] = SuoniTump[rand];
		}	
		
	}

	/// <summary>
	/// Uses the first sequenceLenght clips in load order, so SuoniTump must hold at least that
	/// many.
	/// </summary>
	public void GeneratePreciseSequence(int sequenceLenght){
		
		SuoniSessione = new AudioClip[sequenceLenght];
		
		for (int i = 0; i < sequenceLenght; i++){
			
			
			SuoniSessione[i] = SuoniTump[i];
		}	
		
	}
	
	/// <summary>
	/// Each entry is an index into SuoniTump, e.g. {2,0,2} gives the third, first and third clips.
	/// </summary>
	public void GenerateSequenceFromArray(int[] sequence){
		
		SuoniSessione = new AudioClip[sequence.Length];
		
		int i = 0;
		foreach (int s in sequence){
			
			SuoniSessione[i] = SuoniTump[s];
			i++;
		}	
		
	}
	
	/// <summary>
	/// Must run before AddNewSoundToSequence: it sizes SuoniSessione and refills the unused pool
	/// with every tump clip.
	/// </summary>
	public void InitializeSequence(int seq)
	{
		SuoniSessione = new AudioClip[seq];
		ListaSuoni = new List<AudioClip>();
		
		for (int i = 0; i < SuoniTump.Length; i++){
			
			 ListaSuoni.Add(SuoniTump[i]);
		}
		
	}
	
	/// <summary>
	/// Picks a random unused clip and removes it from the pool, so new steps in a session never
	/// share a clip; the pool must not be empty.
	/// </summary>
	public void AddNewSoundToSequence(int where){
		
		SuoniSessione[where] = ListaSuoni[Random.Range(0, ListaSuoni.Count)];
		ListaSuoni.Remove(SuoniSessione[where]);
	}
	
	/// <summary>
	/// Copies the clip already set at an earlier step so both steps sound alike; that position must
	/// already be filled.
	/// </summary>
	public void AddSoundInPositionToSequence(int position, int where){
		
		SuoniSessione[where] = SuoniSessione[position];
	}
	
	/// <summary>
	/// The child is named after the clip and plays at half volume; Update destroys it when the clip
	/// ends.
	/// </summary>
	public void PlaySequenceNumber(int position){
		GameObject temp = new GameObject();
		
		AudioClip sequenceClip = SuoniSessione[position];
		temp.name = sequenceClip.name;
		temp.transform.parent = this.gameObject.transform;
		temp.AddComponent<AudioSource>();
		temp.audio.volume = 0.5f;
		temp.audio.clip = sequenceClip;
		temp.audio.Play();
		
	}
	
}
