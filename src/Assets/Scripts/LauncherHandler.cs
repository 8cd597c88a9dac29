/*
 * Holds the scene's launchers behind the static LH reference. At Start it sets which launchers
 * fire automatically for the current mode. In survival it raises the fireball frequency one step
 * at a time. Other code calls its Place methods to spawn sparks, hit effects and electricity at a
 * 2D point, and LaunchVolleyOfFireBalls for bursts.
 */
using UnityEngine;

public class LauncherHandler : MonoBehaviour {
	
	public static LauncherHandler LH;

	public LevelObjectLauncher BarrelLauncher;
	public LevelObjectLauncher BoxLauncher;
	public LevelObjectLauncher ChestLauncher;
	public LevelObjectLauncher ArrowLauncher;
	public LevelObjectLauncher CollectablesLauncher;
	public LevelObjectLauncher SkullsLauncher;
	public LevelObjectLauncher FireBallsLauncher;
	public LevelObjectLauncher BallLauncher;
	public LevelObjectLauncher SparkLauncher;
	public LevelObjectLauncher HitEffectLauncher;
	public LevelObjectLauncher ElectricityLauncher;
	public LevelObjectLauncher HitParticleLauncher;

	public LevelObjectLauncher[] Launchers;
	
	private float SurvivalLastTimeAdvanced;
	private float SurvivalPercentageNow;
	private float SurvivalAdvancementIntervalSeconds = 2.75f;

	void Awake()
	{
		// Keeps the first instance as LH; a later one destroys only this component, not its
		// GameObject.
		if (LH != null) {
			GameObject.Destroy(this);
		} else {
			LH = this;
		}
	}

	void Start () {
		SetStartVars();
	}
	
	// Update is called once per frame
	void Update () {
		// Each time 2.75 s pass after the last step, the percentage rises by 1, up to 100. From 0
		// it needs 100 steps to reach 100, about 275 s plus frame delay, and the first call passes
		// 1.
		if (GameMaster.GM.GetSurvivalModeOn() && Time.timeSinceLevelLoad > SurvivalAdvancementIntervalSeconds + SurvivalLastTimeAdvanced && SurvivalPercentageNow < 100.0f) {
			SurvivalLastTimeAdvanced = Time.timeSinceLevelLoad;
			
			SurvivalPercentageNow ++;
			
			FireBallsLauncher.SetFireballFrequency(SurvivalPercentageNow);
		}
	}

	private void SetStartVars() {

		// Ball mode turns the ball launcher on even when launchers are disabled.
		if (GameMaster.GM.GetBallGameModeOn()) {
			BallLauncher.SetIsAutomatic(true, 1.0f);
		}
		
		if (GameMaster.GM.GetLaunchersEnabled()) {

			if (!GameMaster.GM.GetBallGameModeOn()) {
				BallLauncher.SetIsAutomatic(false, 1.0f);
				BarrelLauncher.SetIsAutomatic(true, 1.0f);
				BoxLauncher.SetIsAutomatic(true, 1.0f);
				ChestLauncher.SetIsAutomatic(true, 1.0f);
				ArrowLauncher.SetIsAutomatic(true, 1.0f);
			}
			
			// Skulls fall in non-vs mission type 3, or in mission type 5 in any mode.
			if ((GameMaster.GM.GetMissionType() == 3 && GameMaster.GM.GetGameMode() != "vs") || GameMaster.GM.GetMissionType() == 5) {
				SkullsLauncher.SetIsAutomatic(true, 1.0f);
			}
			
			FireBallsLauncher.SetIsAutomatic(GameMaster.GM.GetFireBallsActivated(), 1.0f);
		}

		// Collectable sounds are muted only when the SoundFXOn key exists and is false; a missing
		// key leaves them audible.
		if (PlayerPrefs.HasKey("SoundFXOn")) {
			if (!PlayerPrefsX.GetBool("SoundFXOn")) {
				AudioSource[] CollectablesSounds = CollectablesLauncher.GetComponents<AudioSource>();

				for (int i = 0; i < CollectablesSounds.Length; i++) {
					CollectablesSounds[i].volume = 0;
				}
			}
		}
	}

	public void SetLevelSpecificObjects(GameObject SpawnLimitL, GameObject SpawnLimitR) {
		// Spawn limits reach only the launchers listed in Launchers; a named field gets them only
		// if it is also in that array.
		for (int i = 0; i < Launchers.Length; i++) {
			Launchers[i].SetSpawnLimits(SpawnLimitL, SpawnLimitR);
		}
	}

	public void PlaceSparkAt(Vector2 Pos) {
		// The 2D position is placed at z = 0.
		Vector3 TranslatedPos = new Vector3(Pos.x, Pos.y, 0f);

		SparkLauncher.LaunchNextProjectile(TranslatedPos, false, "Default", 1.0f);
	}

	public void PlaceHitEffectAt(Vector2 Pos, float EffectScale = 1.0f) {
		Vector3 TranslatedPos = new Vector3(Pos.x, Pos.y, 0f);
		
		HitEffectLauncher.LaunchNextProjectile(TranslatedPos, false, "Default", EffectScale);
	}
	
	public void PlaceElectricityFXAt(Vector2 Pos, float EffectScale = 2.5f) {
		Vector3 TranslatedPos = new Vector3(Pos.x, Pos.y, 0f);
		
		ElectricityLauncher.LaunchNextProjectile(TranslatedPos, false, "Default", EffectScale);
	}

	public void LaunchVolleyOfFireBalls(int amountOfFireBalls) {
		// A count of zero or less launches nothing.
		for (int i = 0; i < amountOfFireBalls; i++) {
			FireBallsLauncher.LaunchNextProjectile(Vector3.zero, true, "Default", 1f);
		}
	}
}
