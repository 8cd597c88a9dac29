/*
 * Applies buoyancy in FixedUpdate at Stability plus one points spread alternately right and left
 * of BuoyancyCentreOffset, pushing up against gravity whenever a point sits below WaterLevel plus
 * FloatHeight. WaterLevel starts at the object's starting height and can be moved with
 * SetFloatingLevel.
 */
using UnityEngine;

public class FloatObject : MonoBehaviour {
 
    Transform T;
    
	public float FloatHeight =1.0f;
    public float BounceDamp;
	public bool FloatsInTheAir;
	public Vector3 BuoyancyCentreOffset;
	private float WaterLevel;
	
	float DividePosChangeBy = 1.8f;
	
	private Vector3 CurrentBuoyancyPointPosition;

	//make sure it's an odd number
	public byte Stability;
	
	// Use this for initialization
	void Start () {
	
		T = transform;
		
		CurrentBuoyancyPointPosition = BuoyancyCentreOffset;
		
		WaterLevel = T.position.y;
	}
	
	void FixedUpdate () {
		FloatTheBoat();
	}
	
	public void SetFloatingLevel(float PosY)
	{
		WaterLevel = PosY;
	}
	
	private void FloatTheBoat(){				
		for(int i = 0; i <= Stability; i++)
		{
			if(i % 2 == 0)
			{
				// With DividePosChangeBy at 1.8, points 0 to 3 sit at x offsets of +0, -0.56,
				// +1.11 and -1.67.
				CurrentBuoyancyPointPosition = new Vector3(BuoyancyCentreOffset.x + i / DividePosChangeBy, BuoyancyCentreOffset.y, BuoyancyCentreOffset.z);
			}
			else
			{
				CurrentBuoyancyPointPosition = new Vector3(BuoyancyCentreOffset.x - i / DividePosChangeBy, BuoyancyCentreOffset.y, BuoyancyCentreOffset.z);
			}
			
			Vector3 PointInWorld = T.position + T.TransformDirection(CurrentBuoyancyPointPosition);
			
			float  YDisplacement = 1.0f-((PointInWorld.y - WaterLevel  ) / FloatHeight);
			
			if(YDisplacement > 0){
				
				// The force is damped by vertical velocity, and half the mass is split evenly
				// across the Stability + 1 points.
				Vector3 FinalForce = -Physics2D.gravity * (YDisplacement - GetComponent<Rigidbody2D>().velocity.y * BounceDamp) * (((GetComponent<Rigidbody2D>().mass / 2)) / (Stability + 1));
				
			GetComponent<Rigidbody2D>().AddForceAtPosition(FinalForce, PointInWorld);
			}
		}
	}
}
