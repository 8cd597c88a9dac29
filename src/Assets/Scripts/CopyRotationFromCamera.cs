using UnityEngine;

public class CopyRotationFromCamera : MonoBehaviour {
        private Transform T, CamT;

        // Use this for initialization
        void Start () {
                T = transform;
		// Camera.main is read only once here, and it must exist at Start.
		CamT = Camera.main.transform;
	}
	
	// Update is called once per frame
	void Update () {
                // Copying world rotation keeps this object facing the same way as the camera.
                T.rotation = CamT.rotation;
	}
}
