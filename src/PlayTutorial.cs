using UnityEngine;
using System.Collections;

public class PlayTutorial : MonoBehaviour {
	public GameObject TutorialPrefab;
	private GameObject SchermataInfo;

	private GUITexture myTexture, MiroMexTexture;
	private bool once = false;
	private float MiroMexY;
	private Animation MiroMex;
	void Start () {
		SchermataInfo = GameObject.Find("Schermata Info");
		myTexture = GetComponent<GUITexture>();
		MiroMexTexture = GameObject.Find("MiroMex").GetComponent<GUITexture>();
		myTexture.pixelInset = new Rect(Screen.width/4*3-myTexture.pixelInset.width/2, Screen.height/2.3f - myTexture.pixelInset.height/2, myTexture.pixelInset.width, myTexture.pixelInset.height);
		MiroMex = GameObject.Find("MiroMex").GetComponent<Animation>();
		// Stretches MiroMex to the full width at a 640:100 aspect ratio: 640 wide gives 100 high.
		MiroMexTexture.pixelInset = new Rect(MiroMexTexture.pixelInset.x, MiroMexTexture.pixelInset.y, Screen.width, Screen.width * 100/640);
		MiroMexY = MiroMexTexture.pixelInset.y;
	}
	void LateUpdate () {
		// Runs every frame until the tap, from the height MiroMex had at Start, so it stays put.
		if(!once) {
			MiroMexTexture.pixelInset = new Rect(Screen.width/2-MiroMexTexture.pixelInset.width/2, MiroMexY * Screen.height/960 + MiroMexTexture.pixelInset.height*1.5f, MiroMexTexture.pixelInset.width, MiroMexTexture.pixelInset.height);
		}
	}
	// Update is called once per frame
	void Update () {
		// once makes the tap fire a single time.
		if(Input.GetMouseButton(0) && myTexture.HitTest(Input.mousePosition) && !once) {
			once = true;
			foreach(Transform childLevel in SchermataInfo.transform) {
				// The added Rigidbody and the disabled Animator let the info screen children fall
				// away before it is destroyed.
				childLevel.gameObject.AddComponent<Rigidbody>();
				childLevel.gameObject.GetComponent<Animator>().enabled = false;
			}
			StartCoroutine(AutoKill());
		}
	}

	IEnumerator AutoKill () {
		yield return new WaitForSeconds(1.5f);
		GameObject tut = Instantiate(TutorialPrefab) as GameObject;
		tut.name = "Tutorial";
		Destroy(SchermataInfo);
	}
}
