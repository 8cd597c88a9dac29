/*
 * Moves this object once, at Start, to where ObjectToCopyPositionFrom is.
 */
using UnityEngine;

public class CopyPositionOnStart : MonoBehaviour {

	public GameObject ObjectToCopyPositionFrom;

	void Start () {
		transform.position = ObjectToCopyPositionFrom.transform.position;
	}
}
