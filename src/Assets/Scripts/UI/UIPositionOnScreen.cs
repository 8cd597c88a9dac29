using UnityEngine;

public class UIPositionOnScreen : MonoBehaviour 
{
	public bool UseBottom = false;
	public float PosFromTopOrBottom = 0;

	public Camera CameraToUse;

	void Awake()
	{
		// Falls back to an object named UICamera, which must then exist.
		if (!CameraToUse) CameraToUse = GameObject.Find("UICamera").GetComponent<Camera>();

		if (UseBottom)
		{
			//Find the bottom of the screen using the UI camera
			Vector3 screenPosBottom = CameraToUse.ScreenToWorldPoint(new Vector3(0.0f, 0.0f, 10));
			// Screen point (0,0) is the bottom-left corner, taken 10 units in front of the camera.
			// The offset is in world units: a bottom edge at y -5 with offset 1 puts the object at
			// y -4.
			transform.position = new Vector3(transform.position.x, screenPosBottom.y + PosFromTopOrBottom, transform.position.z);
		}
		else
		{
			//Find the top of the screen using the UI camera
			Vector3 screenPosTop = CameraToUse.ScreenToWorldPoint(new Vector3(0.0f, Screen.height, 10));
			transform.position = new Vector3(transform.position.x, screenPosTop.y - PosFromTopOrBottom, transform.position.z);
		}
	}

	/// <summary>
	/// Repeats the Awake placement with the new offset; x and z stay as they are.
	/// </summary>
	public void SetNewValue(float newPos)
	{
		PosFromTopOrBottom = newPos;

		if (UseBottom)
		{
			//Find the bottom of the screen using the UI camera
			Vector3 screenPosBottom = CameraToUse.ScreenToWorldPoint(new Vector3(0.0f, 0.0f, 10));
			transform.position = new Vector3(transform.position.x, screenPosBottom.y + PosFromTopOrBottom, transform.position.z);
		}
		else
		{
			//Find the top of the screen using the UI camera
			Vector3 screenPosTop = CameraToUse.ScreenToWorldPoint(new Vector3(0.0f, Screen.height, 10));
			transform.position = new Vector3(transform.position.x, screenPosTop.y - PosFromTopOrBottom, transform.position.z);
		}
	}
}
