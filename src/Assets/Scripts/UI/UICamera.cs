/*
 * Draws this camera over lower-depth cameras without clearing their output.
 */
using UnityEngine;

public class UICamera : MonoBehaviour 
{
	void Start() 
	{
		GetComponent<Camera>().depth = 3;
		GetComponent<Camera>().clearFlags = CameraClearFlags.Nothing;
	}
}
