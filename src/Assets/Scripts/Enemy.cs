/*
 * Drives one enemy body: it picks which hero to chase, flips its sprites and weapon swing to face
 * that hero, takes damage with a short red flash, and on death frees its rotation, swaps collider
 * materials and doubles its hinge-joint limits. Setup runs once from Start through SetStartVars,
 * which records rigidbody masses before SetEnemyType scales them and finds the sprites before a
 * weapon is chosen. Dying or falling below y = -10 scores through GameMaster and ScoreUI, then
 * BeDestroyed restores the body and, for non-bosses, hands the object back to its EnemiesLauncher,
 * whose reuse triggers OnEnable to reset pose and HP.
 */
using UnityEngine;
using System.Collections;

public class Enemy : MonoBehaviour
{
	/// <summary>
	/// Cached transform; set in Awake so every later method can use it, including OnEnable and
	/// SetStartVars.
	/// </summary>
	private Transform T;
	public Collider2D[] CharacterColliders;
	public PhysicsMaterial2D OriginalPhysicsMaterial;
	public PhysicsMaterial2D PhysicsMaterialInRagDoll;

	public ParticleSystem DeadSmokeParticles;
	/// <summary>
	/// Shared scene particle systems used round-robin; each enemy keeps its own copy of the array
	/// and its own index into it.
	/// </summary>
	private ParticleSystem[] DeathPoofParticles;
	private int DeathPoofParticlesIndex = 0;
	private ParticleSystem[] ExplosionParticleSystems;
	private int ExplosionParticleSystemsIndex = 0;
	private bool DeathEmittersStarted = false;

	/// <summary>
	/// Length in seconds of the red flash, and also of the window in which TakeDamage ignores
	/// further hits.
	/// </summary>
	private float TakeDamageCounterMax = 0.25f;
	private Color TakingDamageColor = new Color(1.0f, 0.0f, 0.0f, 1.0f);
	private Color DeadColor = new Color(0.3f, 0.3f, 0.6f, 1.0f);
	/// <summary>
	/// Seconds a dead body lies before the poof and explosion start and the enemy is recycled.
	/// </summary>
	private float DeadCounterMax = 5.0f;
	private float DecisionCounterMax = 2.5f;

	/// <summary>
	/// Read by other code through GetDifficultyMultiplier; SetEnemyType and SetBoss overwrite this
	/// default.
	/// </summary>
	private float DifficultyMultiplier = 0.9f;
	private float ScaleMultiplier = 1.0f;

	private Properties PropertiesScript;

	private Transform WeaponObject;
	private WieldedWeapon WeaponWieldedByEnemyScript;

	private tk2dSprite OwnSprite;

	private GameObject HeroObject;
	private Hero HeroScript;
	private GameObject Hero2Object;
	private Hero Hero2Script;
	private GameObject TargetHero;

	private EnemiesLauncher LauncherParent;

	private Transform HeadTransform;
	private tk2dSprite HeadSprite;
	private Transform LeftBoot;
	private tk2dSprite LeftBootSprite;
	private Transform RightBoot;
	private tk2dSprite RightBootSprite;

	private Transform GauntletObject;
	private tk2dSprite GauntletSprite;

	private Transform[] WeaponsArray;
	private WieldedWeapon[] WeaponScriptsArray;
	private bool AlreadyWieldingWeapon = false;

	public tk2dSprite[] OfficerSprites;
	public tk2dSprite[] GeneralSprites;
	public tk2dSprite[] GeneralDisabledSprites;
	private bool IsOfficer;
	private bool IsGeneral;

	public bool IsBoss = false;
	public float BossDIfficultyMultiplier;
	public float BossHPMax;
	
	private float TakeDamageCounter = 0.0f;
	private bool TakingDamage = false;
	private Color OriginalColor;
	private float DeadCounter = 0.0f;
	private bool IsDead = false;
	private bool JointLimitsDoubled = false;
	/// <summary>
	/// Starts at zero, so the first Update calls DecideTarget straight away and then every 2.5
	/// seconds.
	/// </summary>
	private float DecisionCounter;

	/// <summary>
	/// Slot this enemy occupies in its launcher, passed back to DeactivateProjectile when it is
	/// recycled.
	/// </summary>
	private int IndexInArray;

	private float HP;
	private float HPMax;

	private ActivateTheRightLevel ActivateTheRightLevelScript;

	private bool ForcedDirectionActive = false;

	public HPBar BossHPBar;

	private bool MassLowered = false;
	private Rigidbody2D[] RigidbodiesArray;
	private float[] OriginalRBMasses;
	/// <summary>
	/// Masses after SetEnemyType scaling; LowerMassForSeconds scales from and restores to these
	/// values.
	/// </summary>
	private float[] TypeRBMasses;

	/// <summary>
	/// Set from outside; decides whether a fall counts as a push off a cliff, and cleared once the
	/// death poof finishes.
	/// </summary>
	private bool HasBeenHitByAPlayer = false;

	void Awake()
	{
		T = transform;

		// Both lookups happen in Awake because OnEnable and SetStartVars need them, and OnEnable
		// runs before Start on first activation.
		PropertiesScript = Camera.main.GetComponent<Properties>();

		ActivateTheRightLevelScript = GameObject.Find("LevelSpecificObjects").GetComponent<ActivateTheRightLevel>();
	}

	void Start()
	{
		SetStartVars();

		// CheckForFall runs ten times a second, starting 0.1 seconds after Start, rather than
		// every frame.
		InvokeRepeating("AlteredUpdate", 0.1f, 0.1f);
	}

	void Update()
	{
		if(!IsDead)
		{
			// ForceDirectionAwayFormTarget sets this flag to stop the enemy turning back toward
			// its target until DecideTarget clears it.
			if(!ForcedDirectionActive)
			{
				CheckForTargetHeroDirection();
			}
			TakeDamageCounterHandler();
		}
		else{
			DeadCounterHandler();
		}
		// Runs whether alive or dead, so targets keep being chosen for a dead body too.
		DecisionHandler();
	}

	void OnEnable()
	{
		// Bosses are not returned to a launcher, so only pooled enemies need this reset when
		// reactivated.
		if(!IsBoss)
		{
			Transform[] Children = GetComponentsInChildren<Transform>();
			foreach(Transform Child in Children)
			{
				// Parts on the EnemyWeapon layer keep their pose; every other part snaps back to
				// its parent's origin with no rotation.
				if(Child.gameObject.layer != LayerMask.NameToLayer("EnemyWeapon"))
				{
					Child.localPosition = Vector3.zero;
					Child.localRotation = Quaternion.Euler(Vector3.zero);
				}
			}
			DeadSmokeParticles.enableEmission = false;

			// On the very first enable HPMax is still zero; SetStartVars sets the real values
			// afterwards in Start.
			HP = HPMax;
			IsDead = false;
		}
	}

	void AlteredUpdate()
	{
		CheckForFall();
	}

	void CheckForExcessSpeed()
	{
		// A squared speed of 250 is a speed of about 15.8 units per second; above it a fixed force
		// of 50 is applied against the direction of travel.
		if(GetComponent<Rigidbody2D>().velocity.sqrMagnitude > 250.0f)
		{
			GetComponent<Rigidbody2D>().AddForce(new Vector2(-GetComponent<Rigidbody2D>().velocity.x, -GetComponent<Rigidbody2D>().velocity.y).normalized * 50.0f);
		}
	}

	void FixedUpdate()
	{
		// Hit against other enemies diagonally will cause a character to move very fast
		if(GetComponent<Rigidbody2D>().velocity.sqrMagnitude > 250.0f)
		{
			// The pushback force has the same size whatever the excess, so a very fast body slows
			// over several physics steps rather than stopping at once.
			GetComponent<Rigidbody2D>().AddForce(new Vector2(-GetComponent<Rigidbody2D>().velocity.x, -GetComponent<Rigidbody2D>().velocity.y).normalized * 50.0f);
		}
	}

	void DecisionHandler()
	{
		if(DecisionCounter <= 0.0f)
		{
			// The counter is reset after deciding, so targets are re-chosen every
			// DecisionCounterMax seconds of frame time.
			DecideTarget();
			DecisionCounter = DecisionCounterMax;
		}
		else{
			DecisionCounter -= Time.deltaTime;
		}
	}

	public void SetEnemyTypeByScript(EnemyType enemyTypeScript)
	{
		SetEnemyType(enemyTypeScript.Size, enemyTypeScript.IsOfficer, enemyTypeScript.IsGeneral);
	}

	/// <summary>
	/// Tints every visible part, including rank sprites, with the dead colour and starts the smoke,
	/// which OnEnable and SetStartVars switch off again.
	/// </summary>
	void SetDeadColor()
	{
		OwnSprite.color = DeadColor;
		HeadSprite.color = DeadColor;
		LeftBootSprite.color = DeadColor;
		RightBootSprite.color = DeadColor;
		GauntletSprite.color = DeadColor;

		for(int i = 0;i < OfficerSprites.Length;i++)
		{
			OfficerSprites[i].color = DeadColor;
		}
		for(int i = 0;i < GeneralSprites.Length;i++)
		{
			GeneralSprites[i].color = DeadColor;
		}

		DeadSmokeParticles.enableEmission = true;
		DeadSmokeParticles.Play();
	}

	void SetBoss()
	{
		Rigidbody2D[] RigidbodysArray = GetComponentsInChildren<Rigidbody2D>();
		foreach(Rigidbody2D RBody in RigidbodysArray)
		{
			if(RBody.tag != "Weapon")
			{
				// Weapon-tagged bodies keep their mass; at the default scale of 1.0 every other
				// body ends at 0.9 of its mass.
				RBody.mass *= ScaleMultiplier * 0.9f;
			}
		}

		DifficultyMultiplier = BossDIfficultyMultiplier;
		HPMax = BossHPMax;

		HP = HPMax;

		// The bar's maximum and current value both start at BossHPMax.
		BossHPBar.SetHealthMax(HP);
		BossHPBar.SetHealth(HP);
	}

	/// <summary>
	/// HeadSprite is only touched when scale is above 1, which lets SetStartVars call this with 1.0
	/// before the head has been looked up.
	/// </summary>
	void SetEnemyType(float scale = 1.0f, bool isOfficer = false, bool isGeneral = false)
	{
		ScaleMultiplier = scale;
		IsOfficer = isOfficer;
		IsGeneral = isGeneral;

		if((ScaleMultiplier > 1.0f) && (!IsBoss))
		{
			HeadSprite.SetSprite("enemy_head_giant");
		}

		if(IsOfficer)
		{
			for(int i = 0;i < OfficerSprites.Length;i++)
			{
				OfficerSprites[i].gameObject.SetActive(true);
			}
		}
		else{
			for(int i = 0;i < OfficerSprites.Length;i++)
			{
				OfficerSprites[i].gameObject.SetActive(false);
			}
		}

		// A general shows its general sprites and hides the renderers of GeneralDisabledSprites;
		// any other enemy does the reverse.
		if(isGeneral)
		{
			for(int i = 0;i < GeneralSprites.Length;i++)
			{
				GeneralSprites[i].gameObject.SetActive(true);
			}
			
			for(int i = 0;i < GeneralDisabledSprites.Length;i++)
			{
				GeneralDisabledSprites[i].GetComponent<Renderer>().enabled = false;
			}
		}
		else{
			for(int i = 0;i < GeneralSprites.Length;i++)
			{
				GeneralSprites[i].gameObject.SetActive(false);
			}
			
			for(int i = 0;i < GeneralDisabledSprites.Length;i++)
			{
				GeneralDisabledSprites[i].GetComponent<Renderer>().enabled = true;
			}
		}

		// The z scale is set to zero, so the body is flattened in depth.
		T.localScale = new Vector3(ScaleMultiplier, ScaleMultiplier, 0.0f);
		// Masses always start from the values recorded in SetStartVars, so calling this again
		// never compounds the scaling.
		TypeRBMasses = (float[])OriginalRBMasses.Clone();
		for(int i=0;i<RigidbodiesArray.Length;i++)
		{
			if(RigidbodiesArray[i].tag != "Weapon")
			{
				// Example: a body of mass 2 at scale 1.2 gets 2 × 1.2 × 0.9 = 2.16; weapon entries
				// keep their recorded mass in TypeRBMasses.
				TypeRBMasses[i] *= ScaleMultiplier * 0.9f;
				RigidbodiesArray[i].mass = TypeRBMasses[i];
			}
		}

		// Scales are matched by exact equality against 0.8, 1.0 and 1.2; any other scale leaves
		// DifficultyMultiplier at its previous value.
		if(ScaleMultiplier == 0.8f)
		{
			if(IsGeneral){
				DifficultyMultiplier = 0.92f;
			}
			else if(IsOfficer){
				DifficultyMultiplier = 0.85f;
			}
			else{
				DifficultyMultiplier = 0.75f;
			}
		}
		else if(ScaleMultiplier == 1.0f)
		{
			if(IsGeneral){
				DifficultyMultiplier = 0.86f;
			}
			else if(IsOfficer){
				DifficultyMultiplier = 0.83f;
			}
			else{
				DifficultyMultiplier = 0.73f;
			}
		}
		else if(ScaleMultiplier == 1.2f)
		{
			if(IsGeneral){
				DifficultyMultiplier = 0.87f;
			}
			else if(IsOfficer){
				DifficultyMultiplier = 0.81f;
			}
			else{
				DifficultyMultiplier = 0.74f;
			}
		}

		// HP grows with the square of the scale. Example: base skeleton HP 100, scale 1.2, officer
		// gives 100 × 1.44 × 1.4 = 201.6.
		HPMax = PropertiesScript.GetSkeletonHP() * ScaleMultiplier * ScaleMultiplier;
		if(IsGeneral)
		{
			HPMax *= 2.2f;
		}
		else if(IsOfficer)
		{
			HPMax *= 1.4f;
		}
		HP = HPMax;
	}

	public void ForceDirectionAwayFormTarget()
	{
		// The flip only holds until the next DecideTarget, at most DecisionCounterMax seconds
		// later, after which Update turns the enemy to face its target again.
		SwitchSpriteDirection();
		WeaponWieldedByEnemyScript.ChangeSwingDirection();
		ForcedDirectionActive = true;
	}

	public bool GetIsDead()
	{
		return IsDead;
	}

	void DecideTarget()
	{
		float RandomFloat = Random.Range(0.0f, 1.0f);
		// In mission type 2 about one decision in five targets the object tagged PinkKnight
		// instead of a hero.
		if((GameMaster.GM.GetMissionType() == 2) && (RandomFloat < 0.2f))
		{
			TargetHero = GameObject.FindWithTag("PinkKnight");
		}
		else if(GameMaster.GM.GetGameMode() == "1p")
		{
			TargetHero = HeroObject;
		}
		else if(!HeroScript.GetIsDead() && Hero2Script.GetIsDead())
		{
			TargetHero = HeroObject;
		}
		else if(HeroScript.GetIsDead() && !Hero2Script.GetIsDead())
		{
			TargetHero = Hero2Object;
		}
		else{
			RandomFloat = Random.Range(0.0f, 1.0f);
			if(RandomFloat <= 0.5f)
			{
				TargetHero = HeroObject;
			}
			else{
				TargetHero = Hero2Object;
			}
		}

		if(ForcedDirectionActive)
		{
			ForcedDirectionActive = false;
		}
	}

	/// <summary>
	/// Every body's mass, weapons included, drops to percentage of its type mass for the given
	/// scaled game time, then returns. Example: mass 2.16 with the defaults becomes about 1.3 for
	/// 0.15 seconds.
	/// </summary>
	public IEnumerator LowerMassForSeconds(float percentage = 0.6f, float seconds = 0.15f)
	{
		MassLowered = true;
		float StartTime = Time.time;
		
		for(int i=0;i<RigidbodiesArray.Length;i++)
		{
			RigidbodiesArray[i].mass = TypeRBMasses[i] * percentage;
		}
		
		while(Time.time < (StartTime + seconds))
		{
			yield return null;
		}

		for(int i=0;i<RigidbodiesArray.Length;i++)
		{
			RigidbodiesArray[i].mass = TypeRBMasses[i];
		}

		MassLowered = false;
	}

	public float GetScaleMultiplier()
	{
		return ScaleMultiplier;
	}

	void CheckForFall()
	{
		// Falls are handled here for both living and dead enemies, but only a living enemy scores,
		// because a dead one already scored in EnterRagdollMode.
		if(T.position.y <= -10.0f)
		{
			if((!IsDead) && (!GameMaster.GM.GetMissionEnded()))
			{
				// A fall counts as a kill only if the enemy had lost some HP, and it never counts
				// toward a multi-kill.
				if(HP < HPMax)
				{
					GameMaster.GM.AddOneToKillCounter(T.position, false);
				}

				// Points are HPMax rounded up, times five for a boss. Example: 201.6 HPMax gives
				// 202 points, or 1010 for a boss.
				int ScorePoints = Mathf.CeilToInt(HPMax);
				if(IsBoss){ ScorePoints *= 5; }
				// Scores count in mission types 1 and 2, in type 4 only for a boss, and in
				// survival mode.
				if((GameMaster.GM.GetMissionType() == 1) ||
				   (GameMaster.GM.GetMissionType() == 2) ||
				   ((GameMaster.GM.GetMissionType() == 4) && (IsBoss)) ||
				   GameMaster.GM.GetSurvivalModeOn())
				{
					ScoreUI.SUI.AddScore(ScorePoints, T.position, true);
				}
				
				if(IsBoss)
				{
					GameMaster.GM.BossLevelVictory();
					IsDead = true;
				}
				ActivateTheRightLevelScript.AddToDMCounter();
			}
			// This check is outside the alive test, so a dead body pushed off a cliff by a player
			// also counts.
			if(HasBeenHitByAPlayer)
			{
				GameMaster.GM.AddEnemiesPushedOffACliff();
			}
			// Recycling happens at once here, skipping the five-second corpse delay and the death
			// particles.
			BeDestroyed();
		}
	}

	public void SetIndexInArray(int Index)
	{
		IndexInArray = Index;
	}

	void CheckForTargetHeroDirection()
	{
		// Guards against the target being missing, such as after the PinkKnight lookup finds
		// nothing tagged.
		if(TargetHero == null)
		{
			DecideTarget();
		}

		// A flip happens whenever the swing sign disagrees with the target side: target at or left
		// of the enemy with a multiplier of zero or less, or target to the right with a multiplier
		// above zero.
		if((TargetHero.transform.position.x <= T.position.x) && (WeaponWieldedByEnemyScript.GetAngVelDirectionMultiplier() <= 0))
		{
            WeaponWieldedByEnemyScript.ChangeSwingDirection();
			SwitchSpriteDirection();
		}
		else if((TargetHero.transform.position.x > T.position.x) && (WeaponWieldedByEnemyScript.GetAngVelDirectionMultiplier() > 0))
		{
			WeaponWieldedByEnemyScript.ChangeSwingDirection();
			SwitchSpriteDirection();
		}
	}

	public WieldedWeapon GetWeaponWieldedByEnemyScript()
	{
		return WeaponWieldedByEnemyScript;
	}

	public float GetDifficultyMultiplier()
	{
		return DifficultyMultiplier;
	}

	public float GetBossDifficultyMultiplier()
	{
		return BossDIfficultyMultiplier;
	}

	/// <summary>
	/// Mirrors the body, head, boots and rank sprites by negating their x scale; calling it twice
	/// restores the original facing.
	/// </summary>
	public void SwitchSpriteDirection()
	{
		OwnSprite.scale = new Vector3(-OwnSprite.scale.x, OwnSprite.scale.y, OwnSprite.scale.z);
		HeadSprite.scale = new Vector3(-HeadSprite.scale.x, HeadSprite.scale.y, HeadSprite.scale.z);
		LeftBootSprite.scale = new Vector3(-LeftBootSprite.scale.x, LeftBootSprite.scale.y, LeftBootSprite.scale.z);
		RightBootSprite.scale = new Vector3(-RightBootSprite.scale.x, RightBootSprite.scale.y, RightBootSprite.scale.z);
		
		for(int i=0;i<OfficerSprites.Length;i++)
		{
			OfficerSprites[i].scale = new Vector3(-OfficerSprites[i].scale.x, OfficerSprites[i].scale.y, OfficerSprites[i].scale.z);
		}
		for(int i=0;i<GeneralSprites.Length;i++)
		{
			GeneralSprites[i].scale = new Vector3(-GeneralSprites[i].scale.x, GeneralSprites[i].scale.y, GeneralSprites[i].scale.z);
		}
	}

	void SetStartVars()
	{
		// Masses are recorded before SetEnemyType or SetBoss scale them, so TypeRBMasses can
		// always be rebuilt from the unscaled values.
		RigidbodiesArray = GetComponentsInChildren<Rigidbody2D>();
		OriginalRBMasses = new float[RigidbodiesArray.Length];
		for(int i=0;i<OriginalRBMasses.Length;i++)
		{
			OriginalRBMasses[i] = RigidbodiesArray[i].mass;
		}

		DeadSmokeParticles.enableEmission = false;

		GameObject DeathPoofParticlesParent = GameObject.Find("DeathPoofParticlesParent");
		// Each pool is sized by the parent's child count and filled in the order
		// GetComponentsInChildren returns the systems, with emission off; the index then goes back
		// to zero for round-robin use.
		DeathPoofParticles = new ParticleSystem[DeathPoofParticlesParent.transform.childCount];

		foreach(ParticleSystem PS in DeathPoofParticlesParent.GetComponentsInChildren<ParticleSystem>())
		{
			DeathPoofParticles[DeathPoofParticlesIndex] = PS;
			PS.enableEmission = false;
			DeathPoofParticlesIndex += 1;
		}
		DeathPoofParticlesIndex = 0;

		GameObject ExplosionParticlesParent = GameObject.Find("ExplosionParticlesParent");
		ExplosionParticleSystems = new ParticleSystem[ExplosionParticlesParent.transform.childCount];

		foreach(ParticleSystem PS in ExplosionParticlesParent.GetComponentsInChildren<ParticleSystem>())
		{
			ExplosionParticleSystems[ExplosionParticleSystemsIndex] = PS;
			PS.enableEmission = false;
			ExplosionParticleSystemsIndex += 1;
		}
		ExplosionParticleSystemsIndex = 0;

		// Outside mission type 4 a boss removes itself; Destroy takes effect at the end of the
		// frame, so the rest of this method still runs.
		if((IsBoss) && (GameMaster.GM.GetMissionType() != 4))
		{
			Destroy(this.gameObject);
		}

		if(IsBoss == false)
		{
			SetEnemyType(1.0f, false, false);
		}
		else{
			SetBoss();
		}

		// Weapons are counted first so both arrays can be sized exactly, then filled in the same
		// order by a second pass.
		int Counter = 0;
		foreach(WieldedWeapon WSc in GetComponentsInChildren<WieldedWeapon>())
		{
			Counter += 1;
		}
		WeaponsArray = new Transform[Counter];
		WeaponScriptsArray = new WieldedWeapon[Counter];
		Counter = 0;
		foreach(WieldedWeapon WSc in GetComponentsInChildren<WieldedWeapon>())
		{
			WeaponsArray[Counter] = WSc.transform;
			WeaponScriptsArray[Counter] = WSc;
			Counter += 1;
		}
		
		HeroObject = GameObject.FindWithTag("Player");
		HeroScript = HeroObject.GetComponent<Hero>();

		// The second hero is only looked up in multiplayer, so DecideTarget must not reach the
		// hero-status checks in "1p" mode, which its earlier branch ensures.
		if(GameMaster.GM.GetGameMode() != "1p")
		{
			Hero2Object = GameObject.FindWithTag("Player2");
			Hero2Script = Hero2Object.GetComponent<Hero>();
		}

		OwnSprite = GetComponent<tk2dSprite>();
		HeadTransform = T.FindChild("Head");
		HeadSprite = HeadTransform.GetComponent<tk2dSprite>();
		LeftBoot = T.FindChild("LeftBoot");
		LeftBootSprite = LeftBoot.GetComponent<tk2dSprite>();
		RightBoot = T.FindChild("RightBoot");
		RightBootSprite = RightBoot.GetComponent<tk2dSprite>();

		// The sprites above are found first because both weapon choosers reset their x scales.
		if(IsBoss == false)
		{
			ChooseRandomWeapon();
		}
		else{
			string BossWeaponName = FindObjectOfType<BossParent>().GetBossWeaponName();
			ChooseWeapon(BossWeaponName);
		}

		GauntletObject = WeaponWieldedByEnemyScript.transform.FindChild("Gauntlet");
		GauntletSprite = GauntletObject.GetComponent<tk2dSprite>();

		// The weapon was chosen before OriginalColor was read, so the gauntlet tint is applied
		// again here with the real colour.
		OriginalColor = OwnSprite.color;
		GauntletSprite.color = OriginalColor;

		// For an object named Skeleton HP is recomputed here, using a 1.5 officer factor instead
		// of SetEnemyType's 1.4 and no general factor; HPMax then follows HP.
		if(gameObject.name == "Skeleton")
		{
			HP = PropertiesScript.GetSkeletonHP() * ScaleMultiplier * ScaleMultiplier;
			if(IsOfficer)
			{
				HP *= 1.5f;
			}
		}
		HPMax = HP;

		if(IsBoss == false)
		{
			// Pooled enemies are children of their launcher, which takes them back in BeDestroyed.
			LauncherParent = T.parent.GetComponent<EnemiesLauncher>();
		}

		DecideTarget();
	}

	public void ChooseWeapon(string WeaponName)
	{
		// Every weapon whose name differs is deactivated; if several share the name, the last one
		// in the array becomes the wielded weapon.
		for(int i=0;i<WeaponsArray.Length;i++)
		{
			if(WeaponsArray[i].name == WeaponName)
			{
				WeaponsArray[i].gameObject.SetActive(true);
				WeaponObject = WeaponsArray[i];
				WeaponWieldedByEnemyScript = WeaponScriptsArray[i];
			}
			else
			{
				WeaponsArray[i].gameObject.SetActive(false);
			}
		}

		WeaponWieldedByEnemyScript.Activate();
		
		GauntletObject = WeaponWieldedByEnemyScript.transform.FindChild("Gauntlet");
		GauntletSprite = GauntletObject.GetComponent<tk2dSprite>();
		GauntletSprite.color = OriginalColor;

		Rigidbody2D[] RigidbodysArray = GetComponentsInChildren<Rigidbody2D>();
		// Taking absolute x scales on all bodies and sprites resets the enemy to its unflipped
		// facing, to match the weapon's fresh reset and swing.
		foreach(Rigidbody2D RBody in RigidbodysArray)
		{
			RBody.transform.localScale = new Vector2(Mathf.Abs(RBody.transform.localScale.x), RBody.transform.localScale.y);
		}
		
		OwnSprite.scale = new Vector3(Mathf.Abs(OwnSprite.scale.x), OwnSprite.scale.y, OwnSprite.scale.z);
		HeadSprite.scale = new Vector3(Mathf.Abs(HeadSprite.scale.x), HeadSprite.scale.y, HeadSprite.scale.z);
		LeftBootSprite.scale = new Vector3(Mathf.Abs(LeftBootSprite.scale.x), LeftBootSprite.scale.y, LeftBootSprite.scale.z);
		RightBootSprite.scale = new Vector3(Mathf.Abs(RightBootSprite.scale.x), RightBootSprite.scale.y, RightBootSprite.scale.z);
		
		for(int i=0;i<OfficerSprites.Length;i++)
		{
			OfficerSprites[i].scale = new Vector3(Mathf.Abs(OfficerSprites[i].scale.x), OfficerSprites[i].scale.y, OfficerSprites[i].scale.z);
		}
		for(int i=0;i<GeneralSprites.Length;i++)
		{
			GeneralSprites[i].scale = new Vector3(Mathf.Abs(GeneralSprites[i].scale.x), GeneralSprites[i].scale.y, GeneralSprites[i].scale.z);
		}

		WeaponWieldedByEnemyScript.ResetWeapon();
		WeaponWieldedByEnemyScript.StartSwinging();
	
		// Generals always use skull power; every other enemy has it switched off.
		if(IsGeneral)
		{
			WeaponWieldedByEnemyScript.SetAlwaysUseSkullPower(true);
			WeaponWieldedByEnemyScript.ActivateSkullPower();
		}
		else{
			WeaponWieldedByEnemyScript.SetAlwaysUseSkullPower(false);
			WeaponWieldedByEnemyScript.DeactivateSkullPower();
		}
	}
	
	public void ChooseRandomWeapon()
	{
		int RandomIndex = 0;
		bool ValidSizedWeaponFound = false;
		// Large non-boss enemies reroll until the pick is not the TwinBlade, smaller ones until it
		// is not the Axe; a boss larger than 1 picks from every weapon.
		if((ScaleMultiplier > 1.0f) && (!IsBoss))
		{
			while(!ValidSizedWeaponFound)
			{
				RandomIndex = Random.Range(0, WeaponsArray.Length);
				if(WeaponsArray[RandomIndex].name != "TwinBlade")
				{
					ValidSizedWeaponFound = true;
				}
			}
		}
		else if(ScaleMultiplier < 1.0f)
		{
			while(!ValidSizedWeaponFound)
			{
				RandomIndex = Random.Range(0, WeaponsArray.Length);
				if(WeaponsArray[RandomIndex].name != "Axe")
				{
					ValidSizedWeaponFound = true;
				}
			}
		}
		else{
			RandomIndex = Random.Range(0, WeaponsArray.Length);
		}
		
		// Only the rolled weapon stays active and becomes the one whose script the rest of the
		// class drives.
		for(int i=0;i<WeaponsArray.Length;i++)
		{
			if(i == RandomIndex)
			{
				WeaponsArray[i].gameObject.SetActive(true);
				WeaponObject = WeaponsArray[i];
				WeaponWieldedByEnemyScript = WeaponScriptsArray[i];
			}
			else
			{
				WeaponsArray[i].gameObject.SetActive(false);
			}
		}
		
		WeaponWieldedByEnemyScript.Activate();
		
		GauntletObject = WeaponWieldedByEnemyScript.transform.FindChild("Gauntlet");
		GauntletSprite = GauntletObject.GetComponent<tk2dSprite>();
		GauntletSprite.color = OriginalColor;

		// Same facing reset as ChooseWeapon: all bodies and sprites go back to positive x scale
		// before the swing restarts.
		Rigidbody2D[] RigidbodysArray = GetComponentsInChildren<Rigidbody2D>();
		foreach(Rigidbody2D RBody in RigidbodysArray)
		{
			RBody.transform.localScale = new Vector2(Mathf.Abs(RBody.transform.localScale.x), RBody.transform.localScale.y);
		}
		
		OwnSprite.scale = new Vector3(Mathf.Abs(OwnSprite.scale.x), OwnSprite.scale.y, OwnSprite.scale.z);
		HeadSprite.scale = new Vector3(Mathf.Abs(HeadSprite.scale.x), HeadSprite.scale.y, HeadSprite.scale.z);
		LeftBootSprite.scale = new Vector3(Mathf.Abs(LeftBootSprite.scale.x), LeftBootSprite.scale.y, LeftBootSprite.scale.z);
		RightBootSprite.scale = new Vector3(Mathf.Abs(RightBootSprite.scale.x), RightBootSprite.scale.y, RightBootSprite.scale.z);
		
		for(int i=0;i<OfficerSprites.Length;i++)
		{
			OfficerSprites[i].scale = new Vector3(Mathf.Abs(OfficerSprites[i].scale.x), OfficerSprites[i].scale.y, OfficerSprites[i].scale.z);
		}
		for(int i=0;i<GeneralSprites.Length;i++)
		{
			GeneralSprites[i].scale = new Vector3(Mathf.Abs(GeneralSprites[i].scale.x), GeneralSprites[i].scale.y, GeneralSprites[i].scale.z);
		}
		
		WeaponWieldedByEnemyScript.ResetWeapon();
		WeaponWieldedByEnemyScript.StartSwinging();

		if(IsGeneral)
		{
			WeaponWieldedByEnemyScript.SetAlwaysUseSkullPower(true);
			WeaponWieldedByEnemyScript.ActivateSkullPower();
		}
		else{
			WeaponWieldedByEnemyScript.SetAlwaysUseSkullPower(false);
			WeaponWieldedByEnemyScript.DeactivateSkullPower();
		}
	}

	public bool GetTakingDamage()
	{
		return TakingDamage;
	}

	void TakeDamageCounterHandler()
	{
		if(TakingDamage)
		{
			// The flash ends on the first frame at or past 0.25 seconds of counted frame time,
			// restoring every tinted part and, for a boss, ending the bar's invulnerability
			// display.
			if(TakeDamageCounter >= TakeDamageCounterMax)
			{
				TakingDamage = false;
				OwnSprite.color = OriginalColor;
				HeadSprite.color = OriginalColor;
				LeftBootSprite.color = OriginalColor;
				RightBootSprite.color = OriginalColor;
				GauntletSprite.color = OriginalColor;
				
				for(int i = 0;i < OfficerSprites.Length;i++)
				{
					OfficerSprites[i].color = OriginalColor;
				}
				for(int i = 0;i < GeneralSprites.Length;i++)
				{
					GeneralSprites[i].color = OriginalColor;
				}

				TakeDamageCounter = 0.0f;

				if(IsBoss){
					BossHPBar.StopInvulnerability();
				}
			}
			else{
				TakeDamageCounter += Time.deltaTime;
			}
		}
	}

	void DeadCounterHandler()
	{
		if(IsDead)
		{
			// After five dead seconds both emitters start once; the poof coroutine ends in
			// BeDestroyed, which clears DeathEmittersStarted for the next life.
			if((DeadCounter >= DeadCounterMax) && (!DeathEmittersStarted))
			{
				StartCoroutine(EmitDeathPoofParticles(new Vector2(T.position.x,T.position.y),ScaleMultiplier,0.3f));
				StartCoroutine(EmitExplosionParticles(new Vector2(T.position.x,T.position.y),ScaleMultiplier,0.1f));
				DeathEmittersStarted = true;
			}
			else{
				// This also keeps counting after the emitters have started, until BeDestroyed sets
				// it back to zero.
				DeadCounter += Time.deltaTime;
			}
		}
	}

	public void TakeDamage(float Damage, float pushPower, GameObject Inflictor, bool HeadShot = false, bool UseCamShake = true)
	{
		// Hits that land during the 0.25-second flash are ignored entirely, with no HP loss.
		if(!TakingDamage)
		{
			TakingDamage = true;
			OwnSprite.color = TakingDamageColor;
			HeadSprite.color = TakingDamageColor;
			LeftBootSprite.color = TakingDamageColor;
			RightBootSprite.color = TakingDamageColor;
			GauntletSprite.color = TakingDamageColor;
			
			for(int i = 0;i < OfficerSprites.Length;i++)
			{
				OfficerSprites[i].color = TakingDamageColor;
			}
			for(int i = 0;i < GeneralSprites.Length;i++)
			{
				GeneralSprites[i].color = TakingDamageColor;
			}

			// Shake grows with damage: 250 damage shakes at 1.25.
			float cameraShakeMultiplier = Damage/1000.0f;

			if(UseCamShake)
			{
				GameMaster.GM.ShakeFXOnHit(1.0f + cameraShakeMultiplier);
			}

			HP -= Damage;

			if(IsBoss)
			{
				BossHPBar.SetHealth(HP);
				BossHPBar.StartInvulnerability();
				BossHPBar.transform.parent.gameObject.GetComponent<ScaleUpEffect>().StartScaleEffect();
			}

			// EnterRagdollMode scores the kill only on the first call, when the enemy is not yet
			// dead.
			if(HP <= 0.0f)
			{
				EnterRagdollMode();
				if((GameMaster.GM.GetMissionType() == 1) ||
				   (GameMaster.GM.GetMissionType() == 2))
				{
					// Inflictor is expected to have a parent, whose object becomes the
					// end-of-mission zoom target.
					GameMaster.GM.SetLatestCharacterToZoomToInTheEnd(Inflictor.transform.parent.gameObject);
				}
			}

			StartCoroutine(GameMaster.GM.LowerVolumeForAMoment(0.5f, 0.65f));
		}
	}

	public void SetHasBeenHitByAPlayer()
	{
		HasBeenHitByAPlayer = true;
	}

	public bool GetIsBoss()
	{
		return IsBoss;
	}

	public void InstantDeath(float PushPower)
	{
		if(!IsDead)
		{
			// While dead, TakeDamageCounterHandler does not run, so this flag stays set and
			// TakeDamage ignores further hits.
			TakingDamage = true;
			SetDeadColor();
			
			// Each axis is random in -1 to 1, so the push can reach about 1.41 times PushPower
			// diagonally.
			Vector2 ImpactDirection = new Vector2(Random.Range(-1.0f,1.0f), Random.Range(-1.0f,1.0f));
			GetComponent<Rigidbody2D>().AddForce(ImpactDirection * PushPower);
			
			HP = 0.0f;
			
			// Passing false keeps instant deaths out of the multi-kill count.
			EnterRagdollMode(false);
		}
	}

	void EnterRagdollMode(bool addToMultiKill = true)
	{
		if(!IsDead)
		{
			// Scoring follows the same rules as CheckForFall, guarded so a second call on a dead
			// enemy adds nothing.
			GameMaster.GM.AddOneToKillCounter(T.position, addToMultiKill);

			int ScorePoints = Mathf.CeilToInt(HPMax);
			if(IsBoss){ ScorePoints *= 5; }
			if((GameMaster.GM.GetMissionType() == 1) ||
				(GameMaster.GM.GetMissionType() == 2) ||
				((GameMaster.GM.GetMissionType() == 4) && (IsBoss)) ||
				   GameMaster.GM.GetSurvivalModeOn())
			{
				ScoreUI.SUI.AddScore(ScorePoints, T.position, true);
			}

			ActivateTheRightLevelScript.AddToDMCounter();
			
			if(IsBoss)
			{
				GameMaster.GM.BossLevelVictory();
			}
		}
		
		// Frees the root body's rotation so it can tumble; BeDestroyed locks it again.
		GetComponent<Rigidbody2D>().fixedAngle = false;
		
		IsDead = true;
		
		WeaponWieldedByEnemyScript.Deactivate();
		WeaponWieldedByEnemyScript.DeactivateSkullPower();
		
		for(int i=0;i<CharacterColliders.Length;i++)
		{
			// Each collider is switched off before its material is swapped and back on after.
			CharacterColliders[i].enabled = false;
			CharacterColliders[i].sharedMaterial = PhysicsMaterialInRagDoll;
			CharacterColliders[i].enabled = true;
		}
		
		HingeJoint2D[] HingeJoints = T.GetComponentsInChildren<HingeJoint2D>();
		foreach(HingeJoint2D HJoint in HingeJoints)
		{
			JointAngleLimits2D JL2D = HJoint.limits;
			// Limits are doubled, for example -30..45 becomes -60..90; JointLimitsDoubled lets
			// BeDestroyed halve them back exactly once.
			JL2D.max *= 2.0f;
			JL2D.min *= 2.0f;
			HJoint.limits = JL2D;
		}
		JointLimitsDoubled = true;
		
		SetDeadColor();
	}

	void BeDestroyed()
	{
		DeadCounter = 0.0f;
		
		Rigidbody2D[] RigidbodysArray = T.GetComponentsInChildren<Rigidbody2D>();
		// Each body is stopped and its rotation zeroed while briefly kinematic, so the next life
		// starts from rest and upright.
		foreach(Rigidbody2D RBody in RigidbodysArray)
		{
			RBody.velocity = Vector2.zero;
			RBody.angularVelocity = 0.0f;
			RBody.isKinematic = true;
			RBody.transform.rotation = Quaternion.identity;
			RBody.isKinematic = false;
		}
		
		if(JointLimitsDoubled)
		{
			HingeJoint2D[] HingeJoints = T.GetComponentsInChildren<HingeJoint2D>();
			foreach(HingeJoint2D HJoint in HingeJoints)
			{
				JointAngleLimits2D JL2D = HJoint.limits;
				JL2D.max *= 0.5f;
				JL2D.min *= 0.5f;
				HJoint.limits = JL2D;
			}
			JointLimitsDoubled = false;
		}
		
		GetComponent<Rigidbody2D>().fixedAngle = true;
		
		for(int i=0;i<CharacterColliders.Length;i++)
		{
			CharacterColliders[i].enabled = false;
			CharacterColliders[i].sharedMaterial = OriginalPhysicsMaterial;
			CharacterColliders[i].enabled = true;
		}
		
		T.rotation = Quaternion.Euler(Vector3.zero);
		DeathEmittersStarted = false;
		// Bosses have no launcher and stay where they are.
		if(IsBoss == false)
		{
			LauncherParent.DeactivateProjectile(gameObject, IndexInArray);
		}
	}

	private IEnumerator EmitDeathPoofParticles(Vector2 position, float multiplier = 1.0f, float seconds = 0.3f)
	{
		// The system keeps its own z and is moved to the body's x and y; its scale is 0.7 times
		// the enemy scale, so 1.2 gives 0.84.
		DeathPoofParticles[DeathPoofParticlesIndex].transform.position = new Vector3(position.x, position.y, DeathPoofParticles[DeathPoofParticlesIndex].transform.position.z);
		DeathPoofParticles[DeathPoofParticlesIndex].transform.localScale = new Vector3(multiplier * 0.7f,
		                                                                             multiplier * 0.7f,
		                                                                             1.0f);
		DeathPoofParticles[DeathPoofParticlesIndex].enableEmission = true;
		if(!DeathPoofParticles[DeathPoofParticlesIndex].isPlaying)
		{
			DeathPoofParticles[DeathPoofParticlesIndex].Play();
		}
		
		// The wait uses real time, so changes to the game's time scale do not stretch it.
		float StartTime = Time.realtimeSinceStartup;
		while(Time.realtimeSinceStartup < (StartTime + seconds))
		{
			yield return null;
		}
		
		DeathPoofParticles[DeathPoofParticlesIndex].enableEmission = false;
		DeathPoofParticles[DeathPoofParticlesIndex].Stop();

		// The index wraps to zero after the last system, so pool entries are reused in turn.
		if(DeathPoofParticlesIndex >= (DeathPoofParticles.Length - 1))
		{
			DeathPoofParticlesIndex = 0;
		}
		else{
			DeathPoofParticlesIndex += 1;
		}

		// The hit flag is cleared before recycling so the next life starts without credit for a
		// player push.
		HasBeenHitByAPlayer = false;
		BeDestroyed();
	}
	
	private IEnumerator EmitExplosionParticles(Vector2 position, float multiplier = 1.0f, float seconds = 0.1f)
	{
		ExplosionParticleSystems[ExplosionParticleSystemsIndex].transform.position = new Vector3(position.x, position.y, ExplosionParticleSystems[ExplosionParticleSystemsIndex].transform.position.z);
		// Explosions are drawn at 0.3 times the enemy scale and run for 0.1 real seconds; unlike
		// the poof, this coroutine does not recycle the enemy.
		ExplosionParticleSystems[ExplosionParticleSystemsIndex].transform.localScale = new Vector3(multiplier * 0.3f,
		                                                                                           multiplier * 0.3f,
		                                                                                           1.0f);
		ExplosionParticleSystems[ExplosionParticleSystemsIndex].enableEmission = true;
		if(!ExplosionParticleSystems[ExplosionParticleSystemsIndex].isPlaying)
		{
			ExplosionParticleSystems[ExplosionParticleSystemsIndex].Play();
		}
		
		float StartTime = Time.realtimeSinceStartup;
		while(Time.realtimeSinceStartup < (StartTime + seconds))
		{
			yield return null;
		}
		
		ExplosionParticleSystems[ExplosionParticleSystemsIndex].enableEmission = false;
		ExplosionParticleSystems[ExplosionParticleSystemsIndex].Stop();

		if(ExplosionParticleSystemsIndex >= (ExplosionParticleSystems.Length - 1))
		{
			ExplosionParticleSystemsIndex = 0;
		}
		else{
			ExplosionParticleSystemsIndex += 1;
		}
	}

}
