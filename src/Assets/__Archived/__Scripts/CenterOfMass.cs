/*
 * Replaces the attached Rigidbody2D's center of mass with CenterOfMassNew on Awake.
 */
using UnityEngine;

public class CenterOfMass : MonoBehaviour {

    public Vector2 CenterOfMassNew;

    private void Awake () {
        GetComponent<Rigidbody2D>().centerOfMass = CenterOfMassNew;
    }
}
