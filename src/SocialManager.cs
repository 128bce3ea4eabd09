/*
 * Connects the game to Facebook on Android. After a delayed start-up it initialises the SDK and
 * logs in again if a marker file shows an earlier successful login. Update polls the session and
 * writes that marker once the session is valid. RegularPost shares a score and first requests
 * publish permission when it is missing; the reauthorisation callback then posts using the stored
 * score and level. Both post outcomes are reported to the post dialog.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class SocialManager : MonoBehaviour {

	public bool permissionGranted;
	private string _score, _level, imgUrl;
	private FacebookPostDialog fbPost;
	bool control;
	void Start () {

		StartCoroutine (sequenzaInizio ());
		control = false;
		// completionHandler posts with the values that RegularPost saved and uses its fbPost, so
		// it relies on RegularPost having run first.
		FacebookAndroid.reauthorizationFinished += completionHandler;
	}

	/// <summary>
	/// The waits space out SDK start-up: 1.2 s before init and 1.5 s more before the login
	/// behaviour is set.
	/// </summary>
	IEnumerator sequenzaInizio(){
		yield return new WaitForSeconds (1.2f);


		FacebookAndroid.init (true);
		Debug.Log ("FaceBook Init");
		yield return new WaitForSeconds (1.5f);
		FacebookAndroid.setSessionLoginBehavior (FacebookSessionLoginBehavior.SuppressSSO);
		Debug.Log ("FaceBook Session");
		if(CheckFBLogin())
			Login ();


	}

	void Update () {
		// After the marker is written, control becomes true and polling stops; while the marker
		// already exists, polling continues but writes nothing.
		if (!control) {
			permissionGranted = FacebookAndroid.isSessionValid ();
			if (permissionGranted && !CheckFBLogin()){
				SetFBLogin ();
				control = true;
			}
		}
	}


	void SetInit(){


	}

	void AskPermission(){


	}

	void OnHideUnity (bool isGameShown)
	{

	}

	public void Login()
	{
		Debug.Log ("Login Called");
		
		FacebookAndroid.loginWithReadPermissions( new string[] { "email","user_birthday" } );
		
	}

	void OnLoggedIn()
	{

	}
	
	public void RegularPost(string score, string level){
		fbPost = GameObject.Find("FaceBookPostDialog(Clone)").GetComponent<FacebookPostDialog>();
		Debug.Log ("cini");
		_score = score;
		_level = level;

		imgUrl = "http://images.example/Fb_Memory_Master/Memory_master-" + _level + ".png";
		
		System.Collections.Generic.List<System.Object> permissions = FacebookAndroid.getSessionPermissions();
		
		
		
		
		Debug.Log("permission type = " + (permissions.GetType()) + "    permission " + permissions);
		
		
		// Posting goes ahead directly only if the granted permissions include publish_actions;
		// otherwise a reauthorisation is requested and the post waits for completionHandler.
		bool hasPub = false;
		
		foreach (string permission in permissions)
		{
			
			if(permission=="publish_actions")
				hasPub = true;
			
			
		}
		
		if (hasPub)
			Facebook.instance.postMessageWithLinkAndLinkToImage("I just made " + score + " points on Level " + level, "http://playtump.example", "Tump, the memory game",imgUrl, "PLAY TUMP", completionHandlerRepeat);
		else
		{
			Debug.Log("Reathorizing");
			FacebookAndroid.reauthorizeWithPublishPermissions( new string[] { "publish_actions","manage_friendlists" }, FacebookSessionDefaultAudience.Everyone );	}
		
	}
	
	void completionHandler( string error, object result )
	{
		

		if( error != null)
		{
			fbPost.allWrong();
			Debug.LogError( "Error = " + error );
		}
		else
		{
			
			Facebook.instance.postMessageWithLinkAndLinkToImage("I just made " + _score  + " points on Level " + _level, "http://playtump.example", "Tump, the memory game",imgUrl, "PLAY TUMP", completionHandlerRepeat);
			Prime31.Utils.logObject( result );
			
			
		}
		
		
	}
	
	
	
	void completionHandlerRepeat( string error, object result )
	{
		if( error != null)
		{
			Debug.LogError( "Error = " + error );
			fbPost.allWrong();
		}
		else
		{
			fbPost.allRight();
			Prime31.Utils.logObject( result );
			
		}
		
	}
	
	
	void Load(){
		
		Handheld.SetActivityIndicatorStyle (AndroidActivityIndicatorStyle.Large);
		Handheld.StartActivityIndicator ();
		
		
	}
	
	
	/// <summary>
	/// Only the file's existence is checked; the text that SetFBLogin writes is never read.
	/// </summary>
	public bool CheckFBLogin(){
		
		string path = Application.persistentDataPath + "/FB.txt";
		if (File.Exists(path)) {
			return true;
		}
		
		return false;
		
	}
	
	
	public void SetFBLogin(){
		
		string path = Application.persistentDataPath + "/FB.txt";
		File.WriteAllText(path, "OK");
		
	}

}
