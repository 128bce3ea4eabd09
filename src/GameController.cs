/*
 * Runs one level of play. Start finds the scene's matrix, engine, color, sound and score objects,
 * then schedules instantiateDot, which keeps adding dot children on free grid cells with unused
 * colors. YouLoose and YouWin both stop that spawning and make dots fall by adding Rigidbodies. A
 * loss reaches CreateFinalView(false) on its own, while a win loops the correctSpheres sequence
 * until a click in Update calls CreateFinalView(true). CreateFinalView picks the end-window
 * outcome from the score and the level's star data, then destroys this controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameController : MonoBehaviour {
	public MatrixBuilder matrix;
	public GameObject dot;

	public float fadeSpeed;
	public float lightUpTime;
	public int dotContemporanei;

	public Colors colorController;

	public bool isMobile;

	//id livello
	private int level=1;

	public GameEngine gameEngine;

	private bool musicLoop=true;

	public GameObject EndView;

	public List<Color> highLigthedColors;

	public List<GameObject> correctSpheres;

	private bool isVictorySequenceOn;

	private bool isVictorySequenceEnded;

	private SoundGenerator soundGenerator;
	private GUIText punteggio;
	private PunteggioHandler punteggioHandler;

	void Start ( ) {

		if (SystemInfo.deviceType == DeviceType.Handheld) {
			isMobile = true;
		} else {
			isMobile=  false;
		}
		
		punteggio = GameObject.Find("Punteggio").GetComponent<GUIText>();
		punteggioHandler = GameObject.Find("Punteggio").GetComponent<PunteggioHandler>();

		highLigthedColors = new List<Color>();

		// The 1 second delay lets the lookups below finish before the first spawn. With
		// lightUpTime 3 and dotContemporanei 3, a dot appears every second after that.
		InvokeRepeating("instantiateDot",1f,lightUpTime/dotContemporanei);
		matrix = GameObject.Find("Matrix").GetComponent<MatrixBuilder>();
		gameEngine = GameObject.Find("GameMaster").GetComponent<GameEngine>();
		colorController = GameObject.Find("ColorController").GetComponent<Colors>();
		soundGenerator = GameObject.Find("SoundController").GetComponent<SoundGenerator>();
		
		matrix.resetPositions();
		level = gameEngine.level;
	}


	void Update () {
		if(isVictorySequenceOn && (!isVictorySequenceEnded) && Input.GetMouseButtonDown(0)){
			//Set winn = true
			StartCoroutine(CreateFinalView(true));
		}
	}

	private IEnumerator CreateFinalView(bool win){
		GameObject endWindow = Instantiate(EndView) as GameObject;
		
		yield return true;
		
		// A record needs both a win and a score above element 1 of this level's star data; any
		// loss goes to loose.
		if(punteggioHandler.punteggioValue>gameEngine.ReadStar(level.ToString())[1] && win){
			endWindow.GetComponent<EndWindowController>().WinWithRecord();
		}else if(win){
			endWindow.GetComponent<EndWindowController>().WinWithoutRecord();
		}else{
			endWindow.GetComponent<EndWindowController>().loose();

		}
		Destroy(gameObject);
	}
	
	private void instantiateDot(){
		int xx = Random.Range(0,7);
		int yy = Random.Range(0,5);
		
		// Redraws until it hits a free cell: integer Random.Range excludes its upper bound, so x
		// runs 0 to 6 and y 0 to 4.
		while(matrix.MatrixOccupied[xx,yy]){
			xx = Random.Range(0,7);
			yy = Random.Range(0,5);
		}

			
		Color _color = colorController.GetColorMatrixForLevel(level);
		// Halves r, g and b but keeps alpha, e.g. (1, 0.5, 0, 1) becomes (0.5, 0.25, 0, 1); the
		// duplicate check compares these halved values.
		_color = new Color(_color.r/2,_color.g/2,_color.b/2,_color.a);
		while(highLigthedColors.Contains(_color)){
			_color = colorController.GetColorMatrixForLevel(level);
			_color = new Color(_color.r/2,_color.g/2,_color.b/2,_color.a);
		}
		highLigthedColors.Add(_color);

		GameObject _dot = Instantiate(dot) as GameObject;
		// Parenting here lets the win and loss sequences reach each dot by walking this transform.
		_dot.transform.parent = transform;
		DotBehaviour db = _dot.GetComponent<DotBehaviour>();

		db.dotColor =  _color;
		db.myX = xx;
		db.myY = yy;
		
	}
	public void YouLoose(){
		CancelInvoke();
		soundGenerator.CreateAndPlayTumpFallingSound();
		StartCoroutine(DelayedFalling());
	}

	public void YouWin(){
		CancelInvoke();
		StartCoroutine(YouWinSequence());
	}

	private IEnumerator YouWinSequence(){
		yield return new WaitForSeconds(0.2f);
		foreach(Transform T in transform){
			// Only dots whose Phase is not 4 get a Rigidbody, 0.2 seconds apart.
			if(T.GetComponent<DotBehaviour>().Phase !=4 ){
				T.gameObject.AddComponent(typeof(Rigidbody));
				yield return new WaitForSeconds(0.2f);
			}
		}

		Invoke("playVic",1);

		isVictorySequenceOn=true;
		// Each pass shows every sphere at full alpha, clears its children, plays sound i and
		// spawns an exploding copy, 0.5 seconds apart, so 4 spheres take 2 seconds per pass.
		while(musicLoop){
			for(int i=0;i<correctSpheres.Count;i++){
				GUITexture dotTexture =correctSpheres[i].GetComponent<GUITexture>();
				dotTexture.color= new Color(dotTexture.color.r,dotTexture.color.g,dotTexture.color.b,1);

				foreach(Transform T in correctSpheres[i].transform){
					Destroy(T.gameObject);
				}
				
				soundGenerator.PlaySequenceNumber(i);
				
				GameObject NewSphere = Instantiate(correctSpheres[i]) as GameObject;
				NewSphere.transform.parent=transform;
				NewSphere.AddComponent<ExplodeBubble>();
				
				yield return new WaitForSeconds(0.5f);
			}
		}
	}

	void playVic(){
		soundGenerator.PlayVictorySound();
	}

	private IEnumerator DelayedFalling(){
		// Every child falls, 0.02 seconds apart, and the loss view opens one second after the
		// last.
		foreach(Transform T in transform){
			T.gameObject.AddComponent(typeof(Rigidbody));
			yield return new WaitForSeconds(0.02f);
		}
		
		yield return new WaitForSeconds(1);
		StartCoroutine(CreateFinalView(false));

	}

	public void AutoDestroy(){
		gameEngine.LevelUp();
		Destroy(this.gameObject);
	}
}
