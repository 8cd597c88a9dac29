using UnityEngine;

public class FGCamera : MonoBehaviour {
	
	Vector3 OriginalPos;
	
	Transform CamT;
	
	// Use this for initialization
	void Start () {
		CamT = Camera.main.transform;
		OriginalPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
	
		// Follows the main camera in x and y but keeps its own depth.
		transform.position = new Vector3(CamT.position.x, CamT.position.y, transform.position.z);
		
	}
}
