/*
 * Starts the linked RotateGroundByItself's increased rotation when a collider tagged Player or
 * Player2 enters this trigger.
 */
using UnityEngine;

public class ClimbPreventer : MonoBehaviour {

    public RotateGroundByItself RGBIScript;

    private void Start () {
	
	}

    private void OnTriggerEnter2D (Collider2D other) {
        if (other.gameObject.tag == "Player"||other.tag == "Player2") {
            RGBIScript.StartIncreasedRotation();
        }
    }
}
