/*
 * Fades in the AudioSource whenever it starts playing. Update spots a new start, zeroes the volume
 * and runs FadeInAudio, which raises the volume by 0.0001 per frame up to 0.3, about 3000 frames.
 * When playback stops, Update resets volume and time and stops the fade.
 */
using System.Collections;
using UnityEngine;

public class audioManager : MonoBehaviour
{
    public AudioSource myAudio;

    public bool isPlaying;

    private void Start()
    {
        myAudio = gameObject.GetComponent<AudioSource>();
    }

    private void Update()
    {
        if (myAudio.isPlaying && !isPlaying)
        {
            isPlaying = true;
            myAudio.volume = 0f;
            StartCoroutine("FadeInAudio", myAudio);
        }
        else if (!myAudio.isPlaying)
        {
            isPlaying = false;
            myAudio.volume = 0f;
            myAudio.time = 0f;
            StopCoroutine("FadeInAudio");
        }
    }

    private IEnumerator FadeInAudio(AudioSource myAudio)
    {
        float vol = 0f;
        while (vol < 0.3f)
        {
            myAudio.volume = vol;
            vol += 1.0E-04f;
            yield return null;
        }
    }
}
