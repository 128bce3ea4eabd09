using UnityEngine;
using System.Collections;

public class topBarController : MonoBehaviour {

	public Texture MenuClose;
	public Texture MenuOpen;
	public Texture AudioOn;
	public Texture AudioOff;
	public Texture TumpIcon;
	private float topBarHeight = 120f;
	private float topBarPosition;
	/// <summary>
	/// Goes down 10 pixels per frame in MoveDown, so the bar slides fully into view in 12 frames (0
	/// to 120).
	/// </summary>
	public GameObject LevelInterfacePrefab;
	public GameObject Config;
	private GUITexture myTexture;
	/// <summary>
	/// Set true by PopUpConf and cleared at the end of PopDownConf; while true, circle clicks are
	/// ignored and FadeIn stops raising alpha.
	/// </summary>
	public bool ConfOpen;
	/// <summary>
	/// Keeps the settings icon's starting texture so PopDownConf can restore it after a click swaps
	/// in TumpIcon.
	/// </summary>
	private Texture ConfText;

	private float CerchiettoDim = 100f;
	private float IconaDim = 50f;
	private GUITexture Cerchietto;
	private GUITexture iconaLivelli;
	private GUITexture iconaAudio;
	private Colors colorController;
	private GameEngine gameEngine;
	private Color TrueBarColor;
	private Color BarColor;
	private float alpha;
	/// <summary>
	/// Tracks the direction of the last requested slide and is flipped at click time, so the next
	/// click reverses it.
	/// </summary>
	private bool topBarDown;
	/// <summary>
	/// Set before MoveUp or MoveDown starts and cleared when they finish, so circle clicks during a
	/// slide are ignored.
	/// </summary>
	private bool Moving;
	private GUITexture Conf;
	private SoundGenerator soundController;
	private float ConfCounter;

	// Use this for initialization
	void Start () {
		ConfCounter = 0f;
		myTexture = GetComponent<GUITexture>();
		// Screen.width / 100 is integer division, so a width of 1080 gives 10 * 11.5 = 115 pixels
		// and 750 gives 7 * 11.5 = 80.5.
		IconaDim = Screen.width / 100 * 11.5f;
		CerchiettoDim = Screen.width / 100 * 10;
		Cerchietto = GameObject.Find ("CerchiettoMenu").GetComponent<GUITexture> ();
		Conf = GameObject.Find ("Configurazioni").GetComponent<GUITexture> ();
		iconaLivelli = GameObject.Find ("Icona_livelli").GetComponent<GUITexture> ();
		iconaAudio = GameObject.Find ("sound_on").GetComponent<GUITexture> ();
		ConfText = Conf.texture;
		soundController = GameObject.Find("SoundController").GetComponent<SoundGenerator>();

		colorController = GameObject.Find ("ColorController").GetComponent<Colors>();
		gameEngine = GameObject.Find("GameMaster").GetComponent<GameEngine>();
		// Read once here, so the bar keeps the colour of the level that was current at start.
		BarColor = colorController.GetColorForLevel (gameEngine.level);
		StartCoroutine (FadeIn ());
	}
	
	// Update is called once per frame
	void Update () 
	{
		// BarColor channels are on a 0-255 scale; dividing by 510 gives half the Color
		// value, so a channel of 255 becomes 0.5. The alpha is animated separately by FadeIn,
		// FadeOut and PopDownConf.
		TrueBarColor = new Color (BarColor.r*1f/510f, BarColor.g*1f/510f, BarColor.b*1f/510f, alpha);
		myTexture.color = TrueBarColor;
		// Same hue as the bar but fully opaque, used for the icons drawn on it.
		Color ConfColor = new Color ((TrueBarColor.r), (TrueBarColor.g), (TrueBarColor.b), 1f);
		// While the settings icon shows TumpIcon or the settings are open, its colour is left to
		// the click handler and PopDownConf instead of being reset every frame.
		if(Conf.texture != TumpIcon && !ConfOpen)
			Conf.color = ConfColor;
		iconaAudio.color = ConfColor;
		iconaLivelli.color = ConfColor;

		if(Conf.texture != TumpIcon && !ConfOpen)
			Cerchietto.color = ConfColor;

		// With topBarPosition at 0 the icon sits 40 pixels above the top edge, off screen; at 120
		// it sits 80 pixels below it, so the icons ride along with the bar.
		iconaAudio.pixelInset = new Rect(Screen.width/100*5.5f, (Screen.height-topBarPosition)+40f, IconaDim, IconaDim);

		iconaLivelli.pixelInset = new Rect(Screen.width - 60 - Screen.width/100*5.5f, (Screen.height-topBarPosition)+35f, IconaDim, IconaDim);

		myTexture.pixelInset = new Rect(0, Screen.height-(topBarPosition), Screen.width, topBarHeight);

		// The circle hangs below the bar's lower edge and moves down with it, so it stays
		// reachable as the handle that opens and closes the bar.
		Cerchietto.pixelInset = new Rect(Screen.width/2 - CerchiettoDim/2, (Screen.height-(Screen.width/100*3.2f) - CerchiettoDim)-topBarPosition, CerchiettoDim, CerchiettoDim);

		// While TumpIcon is shown, PopUpConf and PopDownConf move and resize this rect frame by
		// frame, so Update must not overwrite it.
		if(Conf.texture != TumpIcon)
			Conf.pixelInset = new Rect(Screen.width/2 - IconaDim/2, (Screen.height-topBarPosition)+35f, IconaDim, IconaDim);

		if (Input.GetMouseButtonDown (0)) 
		{

			if(Cerchietto.HitTest(Input.mousePosition) && !ConfOpen)
			{
				if(topBarDown && !Moving && !ConfOpen)
				{
					Moving = true;
					StartCoroutine(MoveUp());
					soundController.CreateAndPlayTendinaReverse();
					topBarDown = false;
				}
				else if(!Moving)
				{
					soundController.CreateAndPlayTendina();
					Moving = true;
					StartCoroutine(MoveDown());
					topBarDown = true;
				}
			}
			if(iconaAudio.HitTest(Input.mousePosition))
			{
				SwitchAudio();
			}
			// The bar slides up and the curtain's Close animation gets one second to run before
			// CreateLevelInterface replaces the screen.
			if(iconaLivelli.HitTest(Input.mousePosition))
			{
				StartCoroutine(MoveUp());
				soundController.CreateAndPlayTouch();
				Animator cu = GameObject.Find("Curtain").GetComponent<Animator>();
				cu.SetBool("Close", true);
				Invoke("CreateLevelInterface", 1f);
			}
			// Greys out the settings icon, then PopUpConf grows it while FadeOut hides the rest of
			// the screen and opens the configuration menu; popBack reverses this.
			if(Conf.HitTest(Input.mousePosition) && !ConfOpen)
			{
				soundController.CreateAndPlayTouch();
				Conf.texture = TumpIcon;
				Conf.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
				StartCoroutine(PopUpConf());
				StartCoroutine(FadeOut());
			}
		}
	}

	/// <summary>
	/// Public way to close the bar; unlike the circle click it checks neither Moving nor
	/// topBarDown.
	/// </summary>
	public void MoveBarUp()
	{
		Moving = true;
		StartCoroutine(MoveUp());
		soundController.CreateAndPlayTendinaReverse();
		topBarDown = false;
	}

	/// <summary>
	/// Replaces the level screen with a fresh level interface and then destroys this bar together
	/// with its own object.
	/// </summary>
	void CreateLevelInterface()
	{
		Destroy(GameObject.Find("Level Screen"));
		GameObject LevelInterface = Instantiate(LevelInterfacePrefab) as GameObject;
		LevelInterface.name = "LevelInterface";
		Destroy (this.gameObject);
	}

	/// <summary>
	/// Over 20 frames the icon widens by 2 and shifts left by 1 each step, so it stays centred
	/// while growing 40 pixels; it drops h per frame, 100 pixels in total (140 when the screen is
	/// at least 1000 pixels tall).
	/// </summary>
	IEnumerator PopUpConf()
	{
		int i = 0;
		ConfOpen = true;
		float h = 5f;
		if (Screen.height >= 1000)
			h = 7f;
		if (Screen.height < 1000)
			h = 5f;
		while (i < 20) {
			Conf.pixelInset = new Rect (Conf.pixelInset.x-1, Conf.pixelInset.y-h, Conf.pixelInset.width+2, Conf.pixelInset.height+2);
			i++;
			yield return false;
		}
	}
	
	/// <summary>
	/// Public entry for closing the settings; it starts the reverse animation.
	/// </summary>
	public void popBack()
	{
		StartCoroutine (PopDownConf ());
	}
	
	/// <summary>
	/// Reverses PopUpConf with the same 20 steps and the same h, so the icon returns to its start
	/// rect as long as the screen height has not changed between the two.
	/// </summary>
	IEnumerator PopDownConf()
	{
		int i = 0;
		GUITexture cerchiolivello = GameObject.Find("cerchioLivello").GetComponent<GUITexture>();
		GUITexture cerchiolivelloPuls = GameObject.Find("cerchioLivelloPulsante").GetComponent<GUITexture>();
		GUIText numero = GameObject.Find ("LevelNumber").GetComponent<GUIText> ();

		// alpha2 is applied before it drops, so the icon fades from 1 to 0.05; alpha3 rises before
		// use, so the level circle fades in from 0.05 to 1.
		float alpha2 = 1f;
		float alpha3 = 0f;
		float h = 5f;
		if (Screen.height >= 1000)
			h = 7f;
		if (Screen.height < 1000)
			h = 5f;
		while (i < 20) {
			Debug.Log(7f * h);
			Conf.pixelInset = new Rect (Conf.pixelInset.x+1, Conf.pixelInset.y+h, Conf.pixelInset.width-2, Conf.pixelInset.height-2);
			Conf.color = new Color(Conf.color.r, Conf.color.g, Conf.color.b, alpha2);
			alpha3 += 0.05f;
			cerchiolivello.color = new Color(cerchiolivello.color.r, cerchiolivello.color.g, cerchiolivello.color.b, alpha3);
			cerchiolivelloPuls.color = new Color(cerchiolivelloPuls.color.r, cerchiolivelloPuls.color.g, cerchiolivelloPuls.color.b, alpha3);
			numero.color = new Color(numero.color.r, numero.color.g, numero.color.b, alpha3);
			Cerchietto.color = new Color(Cerchietto.color.r, Cerchietto.color.g, Cerchietto.color.b, alpha3);
			// Raises the bar's alpha by 0.2 over the 20 frames, starting from wherever FadeOut
			// left it.
			alpha += 0.01f;
			i++;
			alpha2 -= 0.05f;
			yield return false;
		}
		GameObject.Find ("cerchioLivelloPulsante").GetComponent<Animator> ().enabled = true;
		Conf.enabled = false;
		Conf.texture = ConfText;
		// The restored icon starts at alpha 0.25; once ConfOpen goes false below, Update gives it
		// the full ConfColor again.
		Conf.color = new Color(Conf.color.r, Conf.color.g, Conf.color.b, 0.25f);
		cerchiolivello.enabled = true;
		cerchiolivelloPuls.enabled = true;
		numero.enabled = true;
		iconaAudio.enabled = true;
		iconaLivelli.enabled = true; 
		// Removes the menu that FadeOut created under this name.
		Destroy (GameObject.Find ("ConfigurationMenu"));
		Conf.enabled = true;
		ConfOpen = false;
	}

	/// <summary>
	/// Any texture other than AudioOn counts as muted, so a click then turns sound back on at
	/// volume 0.5.
	/// </summary>
	void SwitchAudio()
	{
		if(iconaAudio.texture == AudioOn)
		{
			iconaAudio.texture = AudioOff;
			AudioListener.volume = 0f;
		}
		else
		{
			iconaAudio.texture = AudioOn;
			AudioListener.volume = 0.5f;
		}
	}

	/// <summary>
	/// Opens the configuration menu at once and then lowers alpha by 0.01 per frame, about 25
	/// frames from 0.25, before disabling the faded elements.
	/// </summary>
	IEnumerator FadeOut()
	{
		GUITexture cerchiolivello = GameObject.Find("cerchioLivello").GetComponent<GUITexture>();
		GUITexture cerchiolivelloPuls = GameObject.Find("cerchioLivelloPulsante").GetComponent<GUITexture>();
		GUIText numero = GameObject.Find ("LevelNumber").GetComponent<GUIText> ();
		// Turned back on at the end of PopDownConf.
		GameObject.Find ("cerchioLivelloPulsante").GetComponent<Animator> ().enabled = false;
		GameObject ConfigMenu = Instantiate(Config) as GameObject;
		ConfigMenu.name = "ConfigurationMenu";
		while(alpha > 0)
		{
			alpha -= 0.01f;
			iconaAudio.color = new Color(iconaAudio.color.r, iconaAudio.color.g, iconaAudio.color.b, alpha);
			iconaLivelli.color = new Color(iconaLivelli.color.r, iconaLivelli.color.g, iconaLivelli.color.b, alpha);
			cerchiolivello.color = new Color(cerchiolivello.color.r, cerchiolivello.color.g, cerchiolivello.color.b, alpha);
			cerchiolivelloPuls.color = new Color(cerchiolivelloPuls.color.r, cerchiolivelloPuls.color.g, cerchiolivelloPuls.color.b, alpha);
			numero.color = new Color(numero.color.r, numero.color.g, numero.color.b, alpha);
			Cerchietto.color = new Color(Cerchietto.color.r, Cerchietto.color.g, Cerchietto.color.b, alpha);
			yield return false;
		}
		cerchiolivello.enabled = false;
		cerchiolivelloPuls.enabled = false;
		numero.enabled = false;
		iconaAudio.enabled = false;
		iconaLivelli.enabled = false;
	}

	IEnumerator FadeIn()
	{
		GUITexture cerchiolivello = GameObject.Find("cerchioLivello").GetComponent<GUITexture>();
		GUITexture cerchiolivelloPuls = GameObject.Find("cerchioLivelloPulsante").GetComponent<GUITexture>();
		GUIText numero = GameObject.Find ("LevelNumber").GetComponent<GUIText> ();
		yield return new WaitForSeconds(0.2f);
		// Starts after a 0.2 second delay and brings the bar's alpha to about 0.25 in steps of
		// 0.01 per frame; it gives way once the settings open, so FadeOut can take alpha to zero.
		while(alpha < 0.25 && !ConfOpen)
		{
			alpha += 0.01f;
			yield return false;
		}
	}

	/// <summary>
	/// Adds 10 per frame until the position reaches topBarHeight, so a full slide from 0 takes 12
	/// frames; MoveUp counts back down to 0 the same way.
	/// </summary>
	IEnumerator MoveDown()
	{
		Cerchietto.texture = MenuClose;

		while(topBarPosition < topBarHeight)
		{
			topBarPosition += 10f;
			yield return false;
		}
		Moving = false;
	}

	public IEnumerator MoveUp()
	{
		Cerchietto.texture = MenuOpen;

		while(topBarPosition > 0)
		{
			topBarPosition -= 10f;
			yield return false;
		}
		Moving = false;
	}
}
