/*
 * On every enable, sets the animator to infinite speed and fires its Slide trigger.
 */
using UnityEngine;

public class StartBoneAnimSlide : MonoBehaviour
{
    public Animator AnimOneBone;
    float SpeedMultiplier = Mathf.Infinity;

	// Use this for initialization	
	void OnEnable ()
    {
        AnimOneBone.speed = SpeedMultiplier;
        AnimOneBone.SetTrigger("Slide");
	}	
}
