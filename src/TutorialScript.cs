/*
 * Runs a scripted tutorial as one coroutine started from Start. Four sentences turn black while a
 * central dot changes through three colours and plays SoundGenerator entries 0, 1 and 2; then
 * thirteen DotIntroBehavior dots are enabled in a fixed order. Three times a hand image glides to
 * a target dot, the first two times only once a mouse button is held, and a copy of that dot gets
 * ExplodeBubble as the matching entry plays. After the third, finish lets Update hand over to the
 * GameMaster's level screen on a click, while the coroutine replays the three targets forever.
 */
using System.Collections;
using UnityEngine;

public class TutorialScript : MonoBehaviour
{
    public GUIText FirstSentence;

    public GUIText SecondSentence;

    public GUIText ThirdSentence;

    public GUIText FourthSentence;

    /// <summary>
    /// TapiIt, popping, rightorder and Enjoy take the row positions of the four sentences in Start;
    /// those sentences are destroyed before any of these is coloured in.
    /// </summary>
    public GUIText TapiIt;

    public GUIText popping;

    public GUIText Enjoy;

    public GUIText rightorder;

    /// <summary>
    /// Central 200-pixel dot that steps through FirstColor, SecondColor and ThirdColor during the
    /// intro.
    /// </summary>
    public GUITexture dot;

    /// <summary>
    /// Enabled one at a time by the sequence; dot2, dot3 and dot5 are the targets that are tapped
    /// and replayed, and the other ten have their GameObjects destroyed after their turn.
    /// </summary>
    public DotIntroBehavior dot1;

    public DotIntroBehavior dot2;

    public DotIntroBehavior dot3;

    public DotIntroBehavior dot4;

    public DotIntroBehavior dot5;

    public DotIntroBehavior dot6;

    public DotIntroBehavior dot7;

    public DotIntroBehavior dot8;

    public DotIntroBehavior dot9;

    public DotIntroBehavior dot10;

    public DotIntroBehavior dot11;

    public DotIntroBehavior dot12;

    public DotIntroBehavior dot13;

    private float StartTime;

    private Colors colorController;

    private SoundGenerator soundController;

    /// <summary>
    /// Opaque half-intensity versions of matrixColors entries 1, 6 and 5, given to dot in that
    /// order.
    /// </summary>
    private Color FirstColor;

    private Color SecondColor;

    private Color ThirdColor;

    private bool FirsStep;

    private bool SecondStep;

    private bool ThirdStep;

    /// <summary>
    /// Hand image found by the name ETHand; the sequence slides its pixelInset onto each target
    /// dot.
    /// </summary>
    private GUITexture etHand;

    /// <summary>
    /// Set once the third target is popped; from then on a click in Update leaves the tutorial.
    /// </summary>
    private bool finish;

    private void Start()
    {
        // Rows are centred horizontally and placed down from the top by dividing the height, e.g.
        // at height 1136, 1136 / 8.7384615 = 130, so the first row sits at y 1006.
        FirstSentence.pixelOffset = new Vector2(Screen.width / 2, Screen.height - Screen.height / 8.7384615f);
        TapiIt.pixelOffset = FirstSentence.pixelOffset;
        SecondSentence.pixelOffset = new Vector2(Screen.width / 2, Screen.height - Screen.height / 5.978947f);
        popping.pixelOffset = SecondSentence.pixelOffset;
        ThirdSentence.pixelOffset = new Vector2(Screen.width / 2, Screen.height - Screen.height / 4.544f);
        rightorder.pixelOffset = ThirdSentence.pixelOffset;
        FourthSentence.pixelOffset = new Vector2(Screen.width / 2, Screen.height - Screen.height / 3.6645162f);
        // Only the four sentences are scaled: a 640-pixel-wide screen gives 640 / 21.3 ≈ 30.05,
        // cast down to 30.
        FirstSentence.fontSize = (int) (Screen.width / 21.3f);
        SecondSentence.fontSize = (int) (Screen.width / 21.3f);
        ThirdSentence.fontSize = (int) (Screen.width / 21.3f);
        FourthSentence.fontSize = (int) (Screen.width / 21.3f);
        Enjoy.pixelOffset = FourthSentence.pixelOffset;
        // Fixed 200 by 200 pixels at every resolution, centred on screen.
        dot.pixelInset = new Rect(Screen.width / 2 - 100, Screen.height / 2 - 100, 200, 200);
        colorController = GameObject.Find("ColorController").GetComponent<Colors>();
        soundController = GameObject.Find("SoundController").GetComponent<SoundGenerator>();
        soundController.GeneratePreciseSequence(3);
        StartTime = 0f;
        FirstColor = new Color(colorController.matrixColors[1].r / 2f, colorController.matrixColors[1].g / 2f, colorController.matrixColors[1].b / 2f, 1f);
        SecondColor = new Color(colorController.matrixColors[6].r / 2f, colorController.matrixColors[6].g / 2f, colorController.matrixColors[6].b / 2f, 1f);
        ThirdColor = new Color(colorController.matrixColors[5].r / 2f, colorController.matrixColors[5].g / 2f, colorController.matrixColors[5].b / 2f, 1f);
        // The dot and all thirteen dot colours are halved in r, g and b and start with alpha 0;
        // the dot becomes opaque only when the sequence assigns FirstColor.
        dot.color = new Color(colorController.matrixColors[1].r / 2f, colorController.matrixColors[1].g / 2f, colorController.matrixColors[1].b / 2f, 0f);
        dot1.dotColor = new Color(colorController.matrixColors[3].r / 2f, colorController.matrixColors[3].g / 2f, colorController.matrixColors[3].b / 2f, 0f);
        dot2.dotColor = new Color(colorController.matrixColors[1].r / 2f, colorController.matrixColors[1].g / 2f, colorController.matrixColors[1].b / 2f, 0f);
        dot3.dotColor = new Color(colorController.matrixColors[2].r / 2f, colorController.matrixColors[2].g / 2f, colorController.matrixColors[2].b / 2f, 0f);
        dot4.dotColor = new Color(colorController.matrixColors[6].r / 2f, colorController.matrixColors[6].g / 2f, colorController.matrixColors[6].b / 2f, 0f);
        dot5.dotColor = new Color(colorController.matrixColors[5].r / 2f, colorController.matrixColors[3].g / 2f, colorController.matrixColors[3].b / 2f, 0f);
        dot6.dotColor = new Color(colorController.matrixColors[3].r / 2f, colorController.matrixColors[5].g / 2f, colorController.matrixColors[5].b / 2f, 0f);
        dot7.dotColor = new Color(colorController.matrixColors[2].r / 2f, colorController.matrixColors[2].g / 2f, colorController.matrixColors[2].b / 2f, 0f);
        dot8.dotColor = new Color(colorController.matrixColors[6].r / 2f, colorController.matrixColors[6].g / 2f, colorController.matrixColors[5].b / 2f, 0f);
        dot9.dotColor = new Color(colorController.matrixColors[5].r / 2f, colorController.matrixColors[5].g / 2f, colorController.matrixColors[6].b / 2f, 0f);
        dot10.dotColor = new Color(colorController.matrixColors[9].r / 2f, colorController.matrixColors[9].g / 2f, colorController.matrixColors[9].b / 2f, 0f);
        dot11.dotColor = new Color(colorController.matrixColors[4].r / 2f, colorController.matrixColors[4].g / 2f, colorController.matrixColors[4].b / 2f, 0f);
        dot12.dotColor = new Color(colorController.matrixColors[2].r / 2f, colorController.matrixColors[2].g / 2f, colorController.matrixColors[2].b / 2f, 0f);
        dot13.dotColor = new Color(colorController.matrixColors[5].r / 2f, colorController.matrixColors[5].g / 2f, colorController.matrixColors[5].b / 2f, 0f);
        etHand = GameObject.Find("ETHand").GetComponent<GUITexture>();
        StartCoroutine(TutorialSequence());
    }

    private void Update()
    {
        // GetMouseButtonDown is true only in the frame the button goes down, so a button still
        // held from an earlier tap does not leave the tutorial.
        if (finish && Input.GetMouseButtonDown(0))
        {
            GameObject.Find("GameMaster").GetComponent<GameEngine>().CreateLevelScreen();
            Destroy(gameObject);
        }
    }

    private IEnumerator TutorialSequence()
    {
        // Intro timing is 0.2 + 1.2 + 1.2 + 1.5 = 4.1 s before its texts and dot are removed.
        FirstSentence.color = Color.black;
        yield return new WaitForSeconds(0.2f);
        dot.color = FirstColor;
        soundController.PlaySequenceNumber(0);
        yield return new WaitForSeconds(1.2f);
        SecondSentence.color = Color.black;
        ThirdSentence.color = Color.black;
        dot.color = SecondColor;
        soundController.PlaySequenceNumber(1);
        yield return new WaitForSeconds(1.2f);
        FourthSentence.color = Color.black;
        dot.color = ThirdColor;
        soundController.PlaySequenceNumber(2);
        yield return new WaitForSeconds(1.5f);
        // Destroy on a component removes only that GUIText or GUITexture; the dots below are
        // removed by destroying their whole GameObjects.
        Destroy(FirstSentence);
        Destroy(SecondSentence);
        Destroy(ThirdSentence);
        Destroy(FourthSentence);
        Destroy(dot);
        // Each lead-in dot is enabled for 0.5 s and then destroyed, here dot1, dot6 and dot7,
        // before dot2 is enabled as the first target.
        dot1.enabled = true;
        yield return new WaitForSeconds(0.5f);
        Destroy(dot1.gameObject);
        dot6.enabled = true;
        yield return new WaitForSeconds(0.5f);
        Destroy(dot6.gameObject);
        dot7.enabled = true;
        yield return new WaitForSeconds(0.5f);
        Destroy(dot7.gameObject);
        dot2.enabled = true;
        TapiIt.color = Color.black;
        // Waits frame by frame while no button is held; GetMouseButton is true for every frame the
        // button stays down, so a press that is already held passes at once.
        while (!Input.GetMouseButton(0))
        {
            yield return null;
        }
        // Places the hand so that the point 8% across and 97% up the hand lies on the dot's inset
        // corner, e.g. a 100×200 hand and a dot at (300, 400) give (292, 206).
        Rect firstHandPosition = new Rect(-(etHand.pixelInset.width * 0.08f - dot2.gameObject.guiTexture.pixelInset.x), -(etHand.pixelInset.height * 0.97f - dot2.gameObject.guiTexture.pixelInset.y), etHand.pixelInset.width, etHand.pixelInset.height);
        float deltaX = etHand.pixelInset.x - firstHandPosition.x;
        float deltaY = etHand.pixelInset.y - firstHandPosition.y;
        // The move is split into 25 equal per-frame steps; float sums may never equal the target
        // exactly, so the 25th step snaps to it, which ends the loop.
        float steps = 25f;
        float i = 0f;
        while (etHand.pixelInset != firstHandPosition)
        {
            etHand.pixelInset = new Rect(etHand.pixelInset.x - deltaX / steps, etHand.pixelInset.y - deltaY / steps, etHand.pixelInset.width, etHand.pixelInset.height);
            i++;
            if (i == steps)
            {
                etHand.pixelInset = firstHandPosition;
            }
            yield return null;
        }
        // dot2 itself stays, and it is later the template for the endless replay.
        GameObject Dot2Copy = Instantiate(dot2.gameObject) as GameObject;
        Dot2Copy.AddComponent<ExplodeBubble>();
        soundController.PlaySequenceNumber(0);
        yield return new WaitForSeconds(0.2f);
        dot8.enabled = true;
        yield return new WaitForSeconds(0.5f);
        Destroy(dot8.gameObject);
        dot9.enabled = true;
        yield return new WaitForSeconds(0.5f);
        Destroy(dot9.gameObject);
        dot13.enabled = true;
        yield return new WaitForSeconds(0.5f);
        Destroy(dot13.gameObject);
        dot3.enabled = true;
        popping.color = Color.black;
        rightorder.color = Color.black;
        while (!Input.GetMouseButton(0))
        {
            yield return null;
        }
        firstHandPosition = new Rect(-(etHand.pixelInset.width * 0.08f - dot3.gameObject.guiTexture.pixelInset.x), -(etHand.pixelInset.height * 0.97f - dot3.gameObject.guiTexture.pixelInset.y), etHand.pixelInset.width, etHand.pixelInset.height);
        deltaX = etHand.pixelInset.x - firstHandPosition.x;
        deltaY = etHand.pixelInset.y - firstHandPosition.y;
        steps = 25f;
        i = 0f;
        while (etHand.pixelInset != firstHandPosition)
        {
            etHand.pixelInset = new Rect(etHand.pixelInset.x - deltaX / steps, etHand.pixelInset.y - deltaY / steps, etHand.pixelInset.width, etHand.pixelInset.height);
            i++;
            if (i == steps)
            {
                etHand.pixelInset = firstHandPosition;
            }
            yield return null;
        }
        // Unlike the first tap, the sound here is not followed by a 0.2 s pause before the next
        // lead-in dot.
        GameObject Dot3Copy = Instantiate(dot3.gameObject) as GameObject;
        Dot3Copy.AddComponent<ExplodeBubble>();
        soundController.PlaySequenceNumber(1);
        dot10.enabled = true;
        yield return new WaitForSeconds(0.5f);
        Destroy(dot10.gameObject);
        dot11.enabled = true;
        yield return new WaitForSeconds(0.5f);
        Destroy(dot11.gameObject);
        // dot4 stays enabled through dot12's turn and is destroyed only after dot5 is enabled.
        dot4.enabled = true;
        yield return new WaitForSeconds(0.5f);
        dot12.enabled = true;
        yield return new WaitForSeconds(0.5f);
        Destroy(dot12.gameObject);
        dot5.enabled = true;
        Destroy(dot4.gameObject);
        // No input is awaited for the third target; after one frame the hand glides to dot5.
        yield return null;
        firstHandPosition = new Rect(-(etHand.pixelInset.width * 0.08f - dot5.gameObject.guiTexture.pixelInset.x), -(etHand.pixelInset.height * 0.97f - dot5.gameObject.guiTexture.pixelInset.y), etHand.pixelInset.width, etHand.pixelInset.height);
        deltaX = etHand.pixelInset.x - firstHandPosition.x;
        deltaY = etHand.pixelInset.y - firstHandPosition.y;
        steps = 25f;
        i = 0f;
        while (etHand.pixelInset != firstHandPosition)
        {
            etHand.pixelInset = new Rect(etHand.pixelInset.x - deltaX / steps, etHand.pixelInset.y - deltaY / steps, etHand.pixelInset.width, etHand.pixelInset.height);
            i++;
            if (i == steps)
            {
                etHand.pixelInset = firstHandPosition;
            }
            yield return null;
        }
        GameObject Dot5Copy = Instantiate(dot5.gameObject) as GameObject;
        Dot5Copy.AddComponent<ExplodeBubble>();
        soundController.PlaySequenceNumber(2);
        Enjoy.color = Color.black;
        // Set before the hand leaves, so a click can exit while the hand is still moving.
        finish = true;
        GameObject[] correctSpheres = new GameObject[3];
        correctSpheres[0] = dot2.gameObject;
        correctSpheres[1] = dot3.gameObject;
        correctSpheres[2] = dot5.gameObject;
        // After the last pop the hand glides to the fixed inset (500, -1500) in the same 25 steps.
        firstHandPosition = new Rect(500, -1500, etHand.pixelInset.width, etHand.pixelInset.height);
        deltaX = etHand.pixelInset.x - firstHandPosition.x;
        deltaY = etHand.pixelInset.y - firstHandPosition.y;
        steps = 25f;
        i = 0f;
        while (etHand.pixelInset != firstHandPosition)
        {
            etHand.pixelInset = new Rect(etHand.pixelInset.x - deltaX / steps, etHand.pixelInset.y - deltaY / steps, etHand.pixelInset.width, etHand.pixelInset.height);
            i++;
            if (i == steps)
            {
                etHand.pixelInset = firstHandPosition;
            }
            yield return null;
        }
        // Every 0.5 s a copy of dot2, dot3 or dot5 in turn is made a child of this object with
        // ExplodeBubble and plays its entry, 1.5 s per round; it stops only when this object is
        // destroyed, which also removes the child copies.
        while (true)
        {
            for (int sphere = 0; sphere < 3; sphere++)
            {
                soundController.PlaySequenceNumber(sphere);
                GameObject NewSphere = Instantiate(correctSpheres[sphere]) as GameObject;
                NewSphere.transform.parent = this.transform;
                NewSphere.AddComponent<ExplodeBubble>();
                yield return new WaitForSeconds(0.5f);
            }
        }
    }
}
