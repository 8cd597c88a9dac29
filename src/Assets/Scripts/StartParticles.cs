using UnityEngine;

public class StartParticles : MonoBehaviour
{

	// Use this for initialization
	void Awake ()
    {
        GetComponent<ParticleSystem>().enableEmission = false;      //make sure it doesnt play because of loop
        GetComponent<ParticleSystem>().enableEmission = true;       //start ordered particle system
	}
}
