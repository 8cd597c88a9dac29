using UnityEngine;

public class UIPositionOnScreenHorizontal : MonoBehaviour 
{
	public bool UseLeft = false;
	public float PosFromSide = 0;
	
	public Camera CameraToUse;
	
	void Awake()
	{
		// Unlike the vertical version there is no fallback, so CameraToUse must be set before
		// Awake.
		if (UseLeft)
		{
			//Find the left of the screen using the UI camera
			Vector3 screenPosLeft = CameraToUse.ScreenToWorldPoint(new Vector3(0.0f, 0.0f, 10));
			transform.position = new Vector3(screenPosLeft.x + PosFromSide, transform.position.y, transform.position.z);
		}
		else
		{
			//Find the right of the screen using the UI camera
			Vector3 screenPosRight = CameraToUse.ScreenToWorldPoint(new Vector3(Screen.width, 0.0f, 10));
			// Offsets are in world units: a right edge at x 8 with PosFromSide 1.5 puts the object
			// at x 6.5.
			transform.position = new Vector3(screenPosRight.x - PosFromSide, transform.position.y, transform.position.z);
		}
	}

	public void SetNewValue(float newPos)
	{
		PosFromSide = newPos;
		
		if (UseLeft)
		{
			//Find the left of the screen using the UI camera
			Vector3 screenPosLeft = CameraToUse.ScreenToWorldPoint(new Vector3(0.0f, 0.0f, 10));
			transform.position = new Vector3(screenPosLeft.x + PosFromSide, transform.position.y, transform.position.z);
		}
		else 
		{
			//Find the right of the screen using the UI camera
			Vector3 screenPosRight = CameraToUse.ScreenToWorldPoint(new Vector3(Screen.width, 0.0f, 10));
			transform.position = new Vector3(screenPosRight.x - PosFromSide, transform.position.y, transform.position.z);
		}
	}
}
