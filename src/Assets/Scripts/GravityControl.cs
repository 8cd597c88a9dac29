/*
 * Finds the Player-tagged object at Start; GravityDirection points 2D gravity from the world
 * origin toward it at strength 16, so a hero at (3, 4, 0) gives (9.6, 12.8).
 */
using UnityEngine;

public class GravityControl : MonoBehaviour
{
    GameObject HeroObject;

    float GravityForce = 16F;

    void Start()
    {
        SetStartVars();
    }

    void FixedUpdate()
    {      
    }

    void SetStartVars()
    {
        HeroObject = GameObject.FindWithTag("Player");
    }

    void GravityDirection()
    {      
        Vector3 Direction = HeroObject.transform.position - Vector3.zero;
        Direction.Normalize();
        Vector2 NewPhysicsGravity = new Vector2(Direction.x , Direction.y);
        Physics2D.gravity = NewPhysicsGravity * GravityForce;
    }
}
