/*
 * Sets 2D physics gravity at a fixed strength of 16. Update runs only the keyboard test, where Up
 * arrow picks a random gravity direction. TiltGravity instead aims gravity along the device
 * accelerometer's x and y.
 */
using UnityEngine;

public class TiltControl : MonoBehaviour
{
    float GravityForce = 16.0f;
    
	// Use this for initialization
	void Start ()
    {
	
	}

    void Update()
    {
        TestGravity();
    }

    void TiltGravity()
    {
        Vector2 ScreenTilt = new Vector2(Input.acceleration.x, Input.acceleration.y).normalized;
        Physics2D.gravity = ScreenTilt * GravityForce;
    }


    void TestGravity()
    {
        //easy keyboard test for checking playability with other gravities
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            // This vector is not normalized, so its strength ranges up to about 22.6, which is √2
            // × 16.
            Vector2 RandomGravity = new Vector2(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f));
            Physics2D.gravity = RandomGravity * GravityForce;
        }
    }
}
