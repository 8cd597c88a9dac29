/*
 * Raises TimeToReset when TargetGameObject's collider enters this trigger; nothing here sets it
 * back.
 */
using UnityEngine;

public class GoldFlowSprite : MonoBehaviour {

	public GameObject TargetGameObject;
	public bool TimeToReset = false;

	void Start () {

	}
	
	void OnTriggerEnter(Collider other) {
		if (other.GetComponent<Collider>().gameObject == TargetGameObject) {
			TimeToReset = true;
		}
	}
}
