/*
 * Each time the tk2d animator moves to a different frame, rotates the object to a random Z angle
 * between -180 and 180 degrees.
 */
using UnityEngine;

public class ElectricityAnim : MonoBehaviour {

	private tk2dSpriteAnimator Anim;
	private int LatestFrame = 0;


	void Start () {
		Anim = GetComponent<tk2dSpriteAnimator>();
	}
	
	void Update () {
		if(Anim.CurrentFrame != LatestFrame) {
			transform.rotation = Quaternion.Euler(new Vector3(0, 0, Random.Range(-180f, 180f)));
			LatestFrame = Anim.CurrentFrame;
		}
	}
}
