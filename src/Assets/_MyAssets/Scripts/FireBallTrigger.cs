/*
 * Makes the blast trigger touch only the Enemy, Hero, Hero2 and Breakable layers, and damages
 * whatever enters it by how close it is to the fireball's centre.
 */
using UnityEngine;

public class FireBallTrigger : MonoBehaviour {
	
	void Awake()
	{
		for(int i = 0; i < 32; i++)
		{
			Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("FireBallTrigger"), i);
		}
		
		// These run after the blanket ignore over all 32 layers; in the other order these four
		// layers would end up ignored too.
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("FireBallTrigger"), LayerMask.NameToLayer("Enemy"), false);
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("FireBallTrigger"), LayerMask.NameToLayer("Hero"), false);
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("FireBallTrigger"), LayerMask.NameToLayer("Hero2"), false);
		
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("FireBallTrigger"), LayerMask.NameToLayer("Breakable"), false);
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		
		float DamageToTake = Properties.PR.GetFireBallDamage();
		float DamageMultiplier = 10;
		// Base damage is scaled by radius minus distance: with radius 2 and distance 0.5, a base
		// of 20 becomes 30 and the second argument below gets 300. A distance past the radius
		// gives a negative value, which is flipped just below.
		DamageToTake *= GetComponent<CircleCollider2D>().radius - Vector3.Distance(transform.parent.position, other.transform.position);
		
		if(DamageToTake < 0)
			DamageToTake *= -1;
		
		if(other.tag == "Enemy")
		{
			other.GetComponent<Enemy>().TakeDamage(DamageToTake, DamageToTake * DamageMultiplier, transform.parent.gameObject, false, true);		
			
		}
		else if(other.tag == "Player" || other.tag == "Player2")
		{
			other.GetComponent<Hero>().TakeDamage(DamageToTake, DamageToTake * DamageMultiplier, transform.parent.gameObject, false);	
			
		}
		else if(other.tag == "Breakable")
		{
			other.GetComponent<Breakable>().TakeDamage(0, DamageToTake * DamageMultiplier, transform.parent.gameObject);
		}

	}
}
