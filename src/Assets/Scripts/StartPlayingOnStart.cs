/*
 * Starts every AudioSource attached to this object, once, when it starts.
 */
using UnityEngine;

public class StartPlayingOnStart : MonoBehaviour
{

	// Use this for initialization
	void Start () {

        foreach(AudioSource currentAudioSource in transform.GetComponents<AudioSource>())
        {
            currentAudioSource.Play();
        }
	}
}
