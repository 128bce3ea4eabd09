/*
 * Calls the SoundGenerator's CreateAndPlayLightPulsation every frame in which this GUITexture's
 * alpha exceeds 0.19 and allowSound is true.
 */
using UnityEngine;

public class levelScreenSound : MonoBehaviour
{
    public bool allowSound = true;

    private SoundGenerator sound;

    private GUITexture myTexture;

    private void Start()
    {
        myTexture = GetComponent<GUITexture>();
        sound = GameObject.Find("SoundController").GetComponent<SoundGenerator>();
    }

    private void Update()
    {
        if (myTexture.color.a > 0.19f && allowSound)
        {
            sound.CreateAndPlayLightPulsation();
        }
    }
}
