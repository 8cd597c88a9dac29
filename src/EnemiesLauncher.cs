/*
 * Keeps its child objects as a pool of projectiles, which can be enemies or collectables. Idle
 * ones are parked inactive at a distant position. Callers must supply the LevelSetup and the spawn
 * limit objects before launching or deactivating. LaunchSpecifiedEnemy takes slots in round-robin
 * order, and DeactivateProjectile returns them to the pool. An active count tells LevelSetup when
 * no enemies remain.
 */
using UnityEngine;

public class EnemiesLauncher : MonoBehaviour {

	private LevelSetup CurrentLevelSetupScript;

	private GameObject LevelSpawnLimitLeft;
	private GameObject LevelSpawnLimitRight;

	private Vector3 TargetPosition = new Vector3(0, 0, 0);
	private float TargetPositionVariationX = 16;
	
	private GameObject[] Projectiles;
	private bool[] ProjectilesActivated;
	
	private int LaunchCounterMax = 4;
	private int LaunchCounterMin = 2;
	private float LaunchCounter;

	private int ProjectileIndexToLaunch = 0;
	/// <summary>
	/// Parking spot for inactive projectiles, far from the play area.
	/// </summary>
	private Vector3 ProjectileInactivePosition = new Vector3(1000, 1000, 0);

	private int AmountOfProjectilesActive = 0;

	private bool IsAutomatic = false;
	private float AutomaticProjectileScale = 1;

	void Awake() {
		SetSpriteLayerOrder();
	}

	void Start () {
		SetStartVars();
	}
	
	void Update () {
	}

	void SetStartVars()	{
		// With int arguments Random.Range leaves out the max, so this gives 2 or 3.
		LaunchCounter = Random.Range(LaunchCounterMin, LaunchCounterMax);
		Projectiles = new GameObject[transform.childCount];
		ProjectilesActivated = new bool[transform.childCount];
		int childIndex = 0;
		foreach(Transform child in transform) {
			Projectiles[childIndex] = child.gameObject;
			ProjectilesActivated[childIndex] = false;

			Enemy ChildEnemy = child.GetComponent<Enemy>();
			// Every child needs an Enemy component, which is given its slot index here.
			ChildEnemy.SetIndexInArray(childIndex);

			childIndex++;
		}
		// The active count is still 0, so these calls never notify LevelSetup, and the LevelSetup
		// need not be set yet.
		for(int i = 0; i <= Projectiles.Length-1; i++) {
			DeactivateProjectile(Projectiles[i], i);
		}
	}

	void SetSpriteLayerOrder() {
		int childIndex = 0;
		foreach(Transform child in transform) {
			tk2dSprite[] ChildSprites = child.GetComponentsInChildren<tk2dSprite>();
			foreach(tk2dSprite ChildSprite in ChildSprites) {
				// Offsets each child's sprites by ten orders per child; a sprite with order 3 on
				// child 2 becomes 23, so children draw in separate bands. This runs once, in
				// Awake.
				ChildSprite.SortingOrder = ChildSprite.SortingOrder + (childIndex*10);
			}

			childIndex++;
		}
	}

	public void SetLevelSetupScript(LevelSetup levelSetup) {
		CurrentLevelSetupScript = levelSetup;
	}

	public void SetSpawnLimits(GameObject LimitL, GameObject LimitR) {
		LevelSpawnLimitLeft = LimitL;
		LevelSpawnLimitRight = LimitR;
	}

	public void SetIsAutomatic(bool Automate, float ProjectileScale = 1) {
		IsAutomatic = Automate;
		AutomaticProjectileScale = ProjectileScale;
	}

	public void LaunchSpecifiedEnemy(Vector3 LaunchPosition, EnemyType EnemyTypeScript, bool RandomizePosition = true) {
			// If the current slot is busy, nothing launches but the index still moves on, so the
			// call can do nothing.
			if(!ProjectilesActivated[ProjectileIndexToLaunch]) {
			LaunchProjectile(Projectiles[ProjectileIndexToLaunch], LaunchPosition, RandomizePosition, EnemyTypeScript);
			LaunchCounter = Random.Range(LaunchCounterMin, LaunchCounterMax);
			}
		SetNextProjectileIndexToLaunch();
	}

	void SetNextProjectileIndexToLaunch(string ProjectileName = "Default") {
		if(ProjectileName == "Default") {
			// Wraps around; with 5 projectiles, index 4 goes to 0.
			if(ProjectileIndexToLaunch+1 >= Projectiles.Length) {
				ProjectileIndexToLaunch = 0;
			} else {
				ProjectileIndexToLaunch++;
			}
		} else {
			// Picks the first inactive child with that name; if there is none, the index stays the
			// same.
			for(int i = 0; i < Projectiles.Length; i++) {
				if(Projectiles[i].name == ProjectileName)
				if(!ProjectilesActivated[i]) {
					ProjectileIndexToLaunch = i;
					break;
				}
			}
		}
	}
	
	void LaunchProjectile(GameObject CurrentProjectile, Vector3 LaunchPosition, bool RandomizePosition, EnemyType EnemyTypeScript) {
		// Marks the slot ProjectileIndexToLaunch as active, so CurrentProjectile must be the
		// projectile at that index.
		ActivateProjectile(CurrentProjectile, ProjectileIndexToLaunch, EnemyTypeScript);
		
		float targetPositionX = Random.Range(-TargetPositionVariationX, TargetPositionVariationX);
		
		Vector2 randomForce = Vector2.zero;
		
		if(RandomizePosition) {
			// Random X between the two limits, with a fixed height of 20.
			LaunchPosition = new Vector3(Random.Range(LevelSpawnLimitLeft.transform.position.x, LevelSpawnLimitRight.transform.position.x), 20 , 0);
		}
		
		CurrentProjectile.transform.position = LaunchPosition;
		
		if(CurrentProjectile.GetComponent<Rigidbody2D>()) {
			// Collectables get a random force of up to ±180 on each axis, scaled by mass.
			if(CurrentProjectile.GetComponent<Rigidbody2D>().tag == "Collectable") {
				randomForce = new Vector2(Random.Range(-180f,180f), Random.Range(-180f,180f)) * CurrentProjectile.GetComponent<Rigidbody2D>().mass;			
			} else {
				// The int range gives -25 to -6, so the sideways push goes against the sign of
				// targetPositionX; for example 8 × -10 × mass 1 gives -80.
				randomForce = new Vector2(targetPositionX * Random.Range(-25, -5) * CurrentProjectile.GetComponent<Rigidbody2D>().mass, -5);
			}
			
			CurrentProjectile.GetComponent<Rigidbody2D>().AddForce(randomForce);
			CurrentProjectile.GetComponent<Rigidbody2D>().AddTorque(Random.Range(-100, 100));
		}

	}

	void ActivateProjectile(GameObject CurrentProjectile, int CurrentProjectileIndex, EnemyType EnemyTypeScript)
	{
		CurrentProjectile.SetActive(true);
		ProjectilesActivated[CurrentProjectileIndex] = true;

		// Enemies get the given type, an active weapon and a random weapon choice.
		if(CurrentProjectile.tag == "Enemy") {
			Enemy CurrentProjectileEnemyScript = CurrentProjectile.GetComponent<Enemy>();
			CurrentProjectileEnemyScript.SetEnemyTypeByScript(EnemyTypeScript);
			CurrentProjectileEnemyScript.GetWeaponWieldedByEnemyScript().Activate();
			CurrentProjectileEnemyScript.ChooseRandomWeapon();
		}
		AmountOfProjectilesActive += 1;
	}

	public void DeactivateProjectile(GameObject CurrentProjectile, int CurrentProjectileIndex) {
		CurrentProjectile.transform.position = ProjectileInactivePosition;
		CurrentProjectile.SetActive(false);
		ProjectilesActivated[CurrentProjectileIndex] = false;
		// The check keeps the count from going below zero, such as during the first deactivation
		// pass.
		if(AmountOfProjectilesActive > 0) {
			AmountOfProjectilesActive --;
			if(AmountOfProjectilesActive <= 0) {
				CurrentLevelSetupScript.SetNoEnemiesActive(true);
			}
			else if(AmountOfProjectilesActive <= 1 && GameMaster.GM.GetMissionType() == 3) {
				CurrentLevelSetupScript.SetNoEnemiesActive(true);
			}
		}
	}
}
