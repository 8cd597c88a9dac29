/*
 * At start, logs the local Steam persona name, but only if the Steam manager is initialized.
 */
using UnityEngine;
using Steamworks;

public class SteamScript : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        if (SteamManager.Initialized)
        {
            string newName = SteamFriends.GetPersonaName();
            Debug.Log(newName);
        }
	}
}
