/*
 * A launched projectile that explodes on its first contact with anything not tagged Weapon,
 * freezing in place while its blast trigger object, sound and particles play. Update returns it to
 * the LevelObjectLauncher on its parent, by the index given through SetIndexInArray, once
 * SecondsBeforeRemoval has passed; falling to y -10 or being disabled returns it as well.
 */
using UnityEngine;

public class FireBall : MonoBehaviour {

	LevelObjectLauncher LauncherParent;
	
	int IndexInArray;
	
	AudioSource FireBlastSound;
	
	public GameObject FireBallTrigger;
	
	private float SecondsBeforeRemoval= 0.5f;
	private float TimeAfterExplosion;
	
	private bool HasExploded;
	
	public ParticleSystem BlastParticles;
	public ParticleSystem SmokeBlastParticles;
	
	// Use this for initialization
	void Start () {
		FireBallTrigger.SetActive(false);
	
		LauncherParent = transform.parent.GetComponent<LevelObjectLauncher>();
		
		FireBlastSound = GetComponent<AudioSource>();
		if(PlayerPrefs.HasKey("SoundFXOn"))
		{
			if(!PlayerPrefsX.GetBool("SoundFXOn"))
			{
				FireBlastSound.volume = 0.0f;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		if(HasExploded)
		{
			if(TimeAfterExplosion < SecondsBeforeRemoval)
			{
				TimeAfterExplosion += Time.deltaTime;
			}
			else
			{
				// Restore the body before handing the ball back, undoing the freeze applied on
				// impact.
				HasExploded = false;
				
				TimeAfterExplosion = 0.0f;
				
				GetComponent<Rigidbody2D>().isKinematic = false;
				GetComponent<Collider2D>().enabled = true;
				
				LauncherParent.DeactivateProjectile(gameObject, IndexInArray);
			}
		}
	
		CheckForFall();
	}
	
	void OnDisable()
	{
		// LauncherParent is set in Start, so it is still null if the object is disabled before
		// Start runs.
		if(LauncherParent != null)
			LauncherParent.DeactivateProjectile(gameObject, IndexInArray);
		
		FireBallTrigger.SetActive(false);
	}	
	
	void CheckForFall()
	{
		if(transform.position.y <= -10)
		{
			LauncherParent.DeactivateProjectile(gameObject, IndexInArray);
		}
	}
	
	public void SetIndexInArray(int Index)
	{
		IndexInArray = Index;
	}
	
	void OnCollisionEnter2D(Collision2D Other)
	{
		if(HasExploded == false)
		{
			if(Other.collider.tag != "Weapon")
			{		
				FireBlastSound.Play();
				
				FireBallTrigger.SetActive(true);
				
				BlastParticles.enableEmission = true;
				BlastParticles.Play();
				
				SmokeBlastParticles.enableEmission = true;
				SmokeBlastParticles.Play();
				
				GameMaster.GM.CustomShake(0.5f, 0.03f, 0.04f);
				
				HasExploded = true;
				
				GetComponent<Rigidbody2D>().isKinematic = true;
				GetComponent<Collider2D>().enabled = false;
			}
		}
	}
}
