/*
 * Sizes this object's GUITexture to 95% of screen width at a 537:795 width-to-height ratio and
 * centres it on screen.
 */
using UnityEngine;

public class TutorialPositioning : MonoBehaviour
{
    private void Start()
    {
        float width = Screen.width * 0.95f;
        float height = 795 * width / 537;
        gameObject.GetComponent<GUITexture>().pixelInset = new Rect(Screen.width / 2 - width / 2, Screen.height / 2 - height / 2, width, height);
    }

    private void Update()
    {
    }
}
