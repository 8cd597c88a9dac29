/*
 * Keeps a pool of projectiles, one per child, and launches them one at a time, either on request
 * or automatically on a random timer. Start gathers the children, gives each its index and parks
 * them all inactive. A launch takes the next free one with the wanted name, then places, activates
 * and pushes it; DeactivateProjectile returns one to the pool. SetSpawnLimits must run before any
 * randomized launch.
 */
using UnityEngine;

public class LevelObjectLauncher : MonoBehaviour {

	private GameObject LevelSpawnLimitLeft;
	private GameObject LevelSpawnLimitRight;

	private float TargetPositionVariationX = 16;

	private GameObject[] Projectiles;
	/// <summary>
	/// Indexed like Projectiles; the flag is true while that projectile is out of the pool.
	/// </summary>
	private bool[] ProjectilesActivated;

	private float LaunchCounterMax = 4;
	private float LaunchCounterMin = 2;
	private float LaunchCounter;
	private float FireballFrequencyMultiplier = 1;

	private int ProjectileIndexToLaunch = 0;
	private Vector3 ProjectileInactivePosition = new Vector3(1000, 1000, 0);

	private bool IsAutomatic = false;
	private float AutomaticProjectileScale = 1;

	void Start () {
		SetStartVars();
	}

	void Update () {
		if(IsAutomatic) {
			LaunchCounter -= Time.deltaTime;
			if(LaunchCounter <= 0) {
				LaunchNextProjectile(Vector3.zero, true, "Default", AutomaticProjectileScale);
			}
		}
	}

	void SetStartVars() {
		// The first automatic launch comes 2 to 4 seconds in, times the frequency multiplier.
		LaunchCounter = Random.Range(LaunchCounterMin, LaunchCounterMax) * FireballFrequencyMultiplier;
		Projectiles = new GameObject[transform.childCount];
		ProjectilesActivated = new bool[transform.childCount];
		int childIndex = 0;
		foreach(Transform child in transform) {
			Projectiles[childIndex] = child.gameObject;
			// The flag stays true only until the loop below parks the child. The index its scripts
			// receive is what they later pass back to return it.
			ProjectilesActivated[childIndex] = true;

			if(child.GetComponent<Breakable>()) child.GetComponent<Breakable>().SetIndexInArray(childIndex);
			if(child.GetComponent<FireBall>()) child.GetComponent<FireBall>().SetIndexInArray(childIndex);
			if(child.GetComponent<Collectable>()) child.GetComponent<Collectable>().SetIndexInArray(childIndex);
			if(child.GetComponent<PlayOnceAnimEffect>()) child.GetComponent<PlayOnceAnimEffect>().SetIndexInArray(childIndex);
			if(child.GetComponent<Arrow>()) child.GetComponent<Arrow>().SetIndexInArray(childIndex);

			childIndex++;
		}
		for(int i = 0; i < Projectiles.Length; i++) {
			DeactivateProjectile(Projectiles[i], i);
		}
	}

	public void SetSpawnLimits(GameObject LimitL, GameObject LimitR) {
		LevelSpawnLimitLeft = LimitL;
		LevelSpawnLimitRight = LimitR;
	}

	public void SetIsAutomatic(bool Automate, float ProjectileScale = 1) {
		IsAutomatic = Automate;
		AutomaticProjectileScale = ProjectileScale;
	}

	// 0 keeps the normal interval between automatic launches, 100 launches five times as often.
	public void SetFireballFrequency(float FrequencyPercentage) {
		// A setting of 50 gives 1 - 0.5 * 0.8 = 0.6, so intervals shrink to 60%. The sign is
		// ignored.
		FireballFrequencyMultiplier = 1 - Mathf.Abs(FrequencyPercentage) / 100 * 0.8f;
	}

	public void LaunchNextProjectile(Vector3 LaunchPosition, bool RandomizePosition, string ProjectileName, float ProjectileScale) {
		// The timer restarts even when no free projectile is found, so a full pool simply skips
		// this launch.
		LaunchCounter = Random.Range(LaunchCounterMin, LaunchCounterMax) * FireballFrequencyMultiplier;
		if(SetNextProjectileIndexToLaunch(ProjectileName)) {
			LaunchProjectile(Projectiles[ProjectileIndexToLaunch], LaunchPosition, RandomizePosition, ProjectileScale);
		}
	}

	bool SetNextProjectileIndexToLaunch(string ProjectileName) {
		for(int n = 0; n < Projectiles.Length; n++) {
			// Searches in a circle from the slot after the last launch: with 4 projectiles and
			// last index 2 it checks 3, 0, 1, 2. "Default" accepts any free projectile.
			int i = (ProjectileIndexToLaunch + 1 + n) % Projectiles.Length;
			if(!ProjectilesActivated[i] && (ProjectileName == "Default" || Projectiles[i].name == ProjectileName)) {
				ProjectileIndexToLaunch = i;
				return true;
			}
		}
		return false;
	}

	void LaunchProjectile(GameObject CurrentProjectile, Vector3 LaunchPosition, bool RandomizePosition, float ProjectileScale) {
		ProjectilesActivated[ProjectileIndexToLaunch] = true;

		if(RandomizePosition) {
			LaunchPosition = new Vector3(Random.Range(LevelSpawnLimitLeft.transform.position.x, LevelSpawnLimitRight.transform.position.x), 20, 0);
		}

		CurrentProjectile.transform.position = LaunchPosition;
		CurrentProjectile.transform.localScale = new Vector3(ProjectileScale, ProjectileScale, ProjectileScale);
		CurrentProjectile.SetActive(true);

		if(CurrentProjectile.GetComponent<PlayOnceAnimEffect>()) {
			CurrentProjectile.GetComponent<PlayOnceAnimEffect>().Activate(ProjectileScale);
		}

		if(CurrentProjectile.GetComponent<Rigidbody2D>() && CurrentProjectile.tag != "Collectable") {
			float targetPositionX = Random.Range(-TargetPositionVariationX, TargetPositionVariationX);
			// The offset lies within ±16 and is multiplied by an integer from -25 to -6 and by the
			// mass: 10 * -10 * 1 = -100, a push to the left. Collectables get no push or spin.
			Vector2 randomForce = new Vector2(targetPositionX * Random.Range(-25, -5) * CurrentProjectile.GetComponent<Rigidbody2D>().mass, -5);
			CurrentProjectile.GetComponent<Rigidbody2D>().AddForce(randomForce);
			CurrentProjectile.GetComponent<Rigidbody2D>().AddTorque(Random.Range(-100, 100));
		}
	}

	public void DeactivateProjectile(GameObject CurrentProjectile, int CurrentProjectileIndex) {
		CurrentProjectile.transform.position = ProjectileInactivePosition;
		ProjectilesActivated[CurrentProjectileIndex] = false;
		CurrentProjectile.SetActive(false);
	}
}
