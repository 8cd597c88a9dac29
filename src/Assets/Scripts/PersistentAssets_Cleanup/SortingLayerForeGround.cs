/*
 * Moves this object's particle renderer onto the ForeGround sorting layer.
 */
using UnityEngine;

public class SortingLayerForeGround : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = "ForeGround";
	}

}
