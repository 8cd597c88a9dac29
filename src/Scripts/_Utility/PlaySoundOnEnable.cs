/*
 * Plays the AudioSource on this object each time the object is enabled; the source is fetched once
 * in Awake.
 */
using UnityEngine;

public class PlaySoundOnEnable : MonoBehaviour
{
    private AudioSource Sound;

    // Use this for initialization
    private void Awake()
    {
        Sound = GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        Sound.Play();
    }
}
