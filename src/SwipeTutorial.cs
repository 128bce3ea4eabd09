/*
 * Turns five GUITexture frames into a side-scrolling tutorial that is paged with one-finger
 * swipes. Update follows a single touch at a time and raises a direction flag only in the frame a
 * swipe is recognised. A left or right flag then starts a coroutine that slides all frames
 * together by one page over ten frames, and `moving` blocks any further slide until that coroutine
 * ends. A left swipe on the last page asks the GameMaster for the level screen and destroys this
 * object.
 */
using System.Collections;
using UnityEngine;

public class SwipeTutorial : MonoBehaviour
{
    /// <summary>
    /// Page offset added to each frame's starting x in Start.
    /// </summary>
    private int position;

    private Vector2 startPos;

    private bool swipeRight;

    private bool swipeLeft;

    private bool swipeUp;

    private bool swipeDown;

    /// <summary>
    /// fingerId of the touch being watched as a possible swipe, or -1 when none is watched, so at
    /// most one finger is followed at a time.
    /// </summary>
    private int swipeID = -1;

    /// <summary>
    /// Distance in pixels a watched touch must travel to count as a swipe; 5% of screen width, e.g.
    /// 54 px on a 1080-pixel-wide screen.
    /// </summary>
    private float minMovement;

    /// <summary>
    /// Set while a slide coroutine runs; Update neither starts another slide nor leaves the
    /// tutorial while it is true.
    /// </summary>
    private bool moving;

    public GUITexture Frame1;

    public GUITexture Frame2;

    public GUITexture Frame3;

    public GUITexture Frame4;

    public GUITexture Frame5;

    public GameObject levelScreen;

    private void Start()
    {
        minMovement = Screen.width * 0.05f;
        // Frames sit one unit apart in x, so with position 0 Frame1 is at 0 and Frame5 at 4; each
        // slide shifts all five by exactly 1.
        Frame1.transform.position = new Vector3(0 + position, 0f, 0);
        Frame2.transform.position = new Vector3(1 + position, 0f, 0);
        Frame3.transform.position = new Vector3(2 + position, 0f, 0);
        Frame4.transform.position = new Vector3(3 + position, 0f, 0);
        Frame5.transform.position = new Vector3(4 + position, 0f, 0);
    }

    private void Update()
    {
        // Cleared every frame, so a recognised swipe acts only in the frame it is detected.
        swipeRight = false;
        swipeLeft = false;
        swipeUp = false;
        swipeDown = false;
        Touch[] touches = Input.touches;
        for (int i = 0; i < touches.Length; i++)
        {
            Touch touch = touches[i];
            // This local hides the position field; inside the loop it is the touch's screen
            // position.
            Vector2 position = touch.position;
            // A new touch is captured only when no finger is watched; a second finger's Began
            // falls into the else branch and is skipped by the id check.
            if (TouchPhase.Began == touch.phase && swipeID == -1)
            {
                swipeID = touch.fingerId;
                startPos = position;
            }
            else
            {
                if (touch.fingerId != swipeID)
                {
                    continue;
                }
                // A touch that lifts before it travels far enough frees the id as well.
                if (TouchPhase.Ended == touch.phase)
                {
                    swipeID = -1;
                }
                Vector2 vector = position - startPos;
                // Only a Moved touch that has gone farther than minMovement counts, e.g. with
                // minMovement 54 a drag of (40, 30) has length 50 and is ignored.
                if (TouchPhase.Moved != touch.phase || !(vector.magnitude > minMovement))
                {
                    continue;
                }
                // Clearing the id here keeps the rest of the same drag from firing again; a fresh
                // touch is needed for the next swipe.
                swipeID = -1;
                // The larger axis decides the direction; a tie such as (60, -60) counts as
                // vertical, here a down swipe.
                if (!(Mathf.Abs(vector.x) > Mathf.Abs(vector.y)))
                {
                    if (vector.y > 0f)
                    {
                        swipeUp = true;
                    }
                    else
                    {
                        swipeDown = true;
                    }
                    continue;
                }
                if (vector.x > 0f)
                {
                    swipeRight = true;
                    continue;
                }
                swipeLeft = true;
            }
        }
        // Right swipes are refused once Frame1 is at x 0, so the first page cannot slide past the
        // left edge; half a page is the bound because the 0.1 steps do not add back to exactly 0.
        if (swipeRight && !moving && (Frame1.transform.position.x < -0.5f))
        {
            StartCoroutine(moveImageRight());
            moving = true;
        }
        // Frame4 not yet half a page off to the left means a further page exists to slide in; as
        // for Frame1, half a page is the bound because the 0.1 steps do not add back to exactly 0.
        if (swipeLeft && !moving && (Frame4.transform.position.x > -0.5f))
        {
            StartCoroutine(moveImageLeft());
            moving = true;
        }
        // Frame4 off to the left means the last page is showing.
        if (swipeLeft && !moving && (Frame4.transform.position.x < -0.5f))
        {
            // A slide started just above sets moving first, so the swipe that starts the last
            // slide cannot also exit in the same frame.
            GameObject.Find("GameMaster").GetComponent<GameEngine>().CreateLevelScreen();
            Destroy(gameObject);
        }
    }

    private IEnumerator moveImageLeft()
    {
        // The bound is checked again, so if no page is left the coroutine only clears moving.
        if (Frame4.transform.position.x > -0.5f)
        {
            // Ten steps of 0.1, one per frame, move every frame by one whole page; y and z are
            // reset to 0 on each step.
            int step = 0;
            while (step < 10)
            {
                Frame1.transform.position = new Vector3(Frame1.transform.position.x - 0.1f, 0f, 0);
                Frame2.transform.position = new Vector3(Frame2.transform.position.x - 0.1f, 0f, 0);
                Frame3.transform.position = new Vector3(Frame3.transform.position.x - 0.1f, 0f, 0);
                Frame4.transform.position = new Vector3(Frame4.transform.position.x - 0.1f, 0f, 0);
                Frame5.transform.position = new Vector3(Frame5.transform.position.x - 0.1f, 0f, 0);
                yield return null;
                step++;
            }
        }
        // This extra yield keeps moving set for one frame after the last step.
        yield return null;
        moving = false;
    }

    private IEnumerator moveImageRight()
    {
        // Mirror of moveImageLeft, adding 0.1 per step to bring back the previous page.
        if (Frame1.transform.position.x < -0.5f)
        {
            int step = 0;
            while (step < 10)
            {
                Frame1.transform.position = new Vector3(Frame1.transform.position.x + 0.1f, 0f, 0);
                Frame2.transform.position = new Vector3(Frame2.transform.position.x + 0.1f, 0f, 0);
                Frame3.transform.position = new Vector3(Frame3.transform.position.x + 0.1f, 0f, 0);
                Frame4.transform.position = new Vector3(Frame4.transform.position.x + 0.1f, 0f, 0);
                Frame5.transform.position = new Vector3(Frame5.transform.position.x + 0.1f, 0f, 0);
                yield return null;
                step++;
            }
        }
        yield return null;
        moving = false;
    }
}
