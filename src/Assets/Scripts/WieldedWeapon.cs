/*
 * Drives a weapon held on a spring joint by a hero or enemy: while active and swinging it adds
 * torque each physics step up to a speed cap, and when it collides it turns its own speed into
 * damage and push force for whatever it hits. Start reads the parent's tag to decide whom it may
 * hurt, and captures baseline stats that the skull and gem bonuses later scale from. Hit effects
 * are drawn from shared pools of particle systems, each cycled round-robin by coroutines. Other
 * scripts steer the weapon through the public swing-direction, activation, trail and bonus
 * methods.
 */
using System.Collections;
using UnityEngine;

public class WieldedWeapon : MonoBehaviour
{
  /// <summary>
  /// Team filters set in SetStartVars from the parent's tag; each gates one tag branch in
  /// OnCollisionEnter2D, so a false value lets the weapon touch that target without harming it.
  /// </summary>
  private bool CanHitHero = true;

  private bool CanHitHero2 = true;

  private bool CanHitEnemies = true;

  /// <summary>
  /// Sign of the torque applied in FixedUpdate; stays at magnitude 1, and only its sign is flipped
  /// by ChangeSwingDirection and ResetWeapon.
  /// </summary>
  private int AngVelDirectionMultiplier = -1;

  private Transform T;

  private Properties PropertiesScript;

  private WeaponAudioController WeaponAudioScript;

  private LauncherHandler LauncherHandlerScript;

  private bool IsActive;

  private float AngularVelocityMax;

  private float RotationForce;

  private float PushForce;

  private float DamageMultiplier;

  private float DifficultyMultiplier = 1f;

  private float GemBonusMultiplier = 1f;

  /// <summary>
  /// Baseline stats captured at the end of setup; every bonus setter multiplies these rather than
  /// the current values, so repeated bonus calls never compound.
  /// </summary>
  private float AngularVelocityMaxOriginal;

  private float RotationForceOriginal;

  private float PushForceOriginal;

  private float DamageMultiplierOriginal;

  private bool IsSwinging;

  private tk2dSprite OwnSprite;

  private SpringJoint2D WeaponJoint;

  private Transform TrailAnchor;

  private TrailRenderer Trail;

  private float TrailTime;

  private ParticleSystem WeaponParticles;

  private ParticleSystem[] SmokeParticleSystems;

  /// <summary>
  /// Each pool index names the next particle system to use in its array and wraps back to zero
  /// after the last one.
  /// </summary>
  private int SmokeParticleSystemsIndex;

  private ParticleSystem[] ExplosionParticleSystems;

  private int ExplosionParticleSystemsIndex;

  private ParticleSystem[] ElectrixplosionParticleSystems;

  private int ElectrixplosionParticleSystemsIndex;

  private ParticleSystem[] SparkParticleSystems;

  private int SparkParticleSystemsIndex;

  private ParticleSystem[] ShatterParticleSystems;

  private int ShatterParticleSystemsIndex;

  private ParticleSystem[] PowerUpParticleSystems;

  private int PowerUpParticleSystemsIndex;

  private bool GemBonusActive;

  private bool SkullBonusActive;

  private GameObject GemBonusAnimObject;

  /// <summary>
  /// Factor applied by ActivateSkullPower; 1.2 raises speed cap, torque, push and damage by 20
  /// percent.
  /// </summary>
  private float SkullBonusMultiplier = 1.2f;

  public GameObject SkullPowerShine;

  private int SkullsActivatingPowerAmount;

  private bool CheckingIfStuck;

  private bool AlwaysUseSkullPower;

  private bool HeroFaceGetHitActive;

  /// <summary>
  /// Time of the last scoring hit; a new hit within ComboWithinSeconds of it extends the combo.
  /// </summary>
  private float ComboLatestHitTime;

  private float ComboHitsCounter;

  private float ComboWithinSeconds = 0.35f;

  private int WeaponUpgradeLevel = 1;

  private bool AddedPushForceActive = true;

  private bool IsBossWeapon;

  private Color ElectricityBonusColor = new Color(1f, 1f, 1f);

  /// <summary>
  /// Parent's horizontal scale; values below 1 shrink the speed cap and torque in their setters.
  /// </summary>
  private float WielderScale = 1f;

  private void Awake()
  {
    T = transform;
    // The implicit bool test on the component skips the boss query when the parent has no Enemy,
    // and doing this in Awake makes IsBossWeapon ready before Start and any bonus call.
    if (T.parent.GetComponent<Enemy>() && T.parent.GetComponent<Enemy>().GetIsBoss())
    {
      IsBossWeapon = true;
    }
  }

  private void Start()
  {
    // Setup waits for Start rather than Awake, since it reads other objects' components and
    // GameMaster settings.
    SetStartVars();
  }

  private void FixedUpdate()
  {
    // An inactive or paused weapon gets no torque, though any spin it already has keeps going
    // under physics.
    if (!IsActive || !IsSwinging)
    {
      return;
    }
    // Torque is only added while the spin is within plus or minus AngularVelocityMax, so the cap
    // limits acceleration; a weapon already past it keeps its speed until something slows it.
    if (GetComponent<Rigidbody2D>().angularVelocity <= AngularVelocityMax && GetComponent<Rigidbody2D>().angularVelocity >= -AngularVelocityMax)
    {
      GetComponent<Rigidbody2D>().AddTorque(RotationForce * AngVelDirectionMultiplier);
      // For enemy weapons a stuck check begins while one is not already running, so at most one
      // CheckIfStuck per weapon is active at a time.
      if (!CheckingIfStuck && gameObject.layer == LayerMask.NameToLayer("EnemyWeapon"))
      {
        StartCoroutine(CheckIfStuck());
      }
    }
  }

  private void OnEnable()
  {
    // A hero's body never collides with weapons on its own weapon layer, for each of the two
    // heroes.
    Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero"), LayerMask.NameToLayer("HeroWeapon"));
    Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero2"), LayerMask.NameToLayer("Hero2Weapon"));
    // Captured before SetStartVars, so the bonus setters can already scale by the wielder's size.
    WielderScale = transform.parent.localScale.x;
    T.GetComponent<MeshRenderer>().enabled = false;
    T.GetComponent<MeshRenderer>().enabled = true;
  }

  /// <summary>
  /// Switches the parent hero's head sprite to its hit look for a random 1.5 to 3 seconds, then
  /// restores it; it also clears CheckingIfStuck on exit.
  /// </summary>
  private IEnumerator RageFaceForAWhile()
  {
    Hero HeroScript = T.parent.gameObject.GetComponent<Hero>();
    HeroScript.SetHeadSpriteToGetHit(true);
    HeroFaceGetHitActive = true;
    float StartTime = Time.time;
    // Random.Range with floats includes both ends, so the face lasts between 1.5 and 3 seconds.
    float SecondsActive = Random.Range(1.5f, 3f);
    while (Time.time < StartTime + SecondsActive)
    {
      yield return null;
    }
    CheckingIfStuck = false;
    HeroScript.SetHeadSpriteToGetHit(false);
    HeroFaceGetHitActive = false;
  }

  public void SetAlwaysUseSkullPower(bool alwaysUse)
  {
    AlwaysUseSkullPower = alwaysUse;
  }

  public void SetWielderScale(float scale)
  {
    WielderScale = scale;
  }

  /// <summary>
  /// Watches an enemy's weapon for up to two seconds; if its local z rotation stays within 15
  /// degrees of where it started for that whole time, the enemy is told to turn away from its
  /// target.
  /// </summary>
  private IEnumerator CheckIfStuck()
  {
    CheckingIfStuck = true;
    float StartTime = Time.time;
    float RotZ = T.localRotation.eulerAngles.z;
    float AngleLimit = 15f;
    // The loop ends early as soon as the weapon has turned more than 15 degrees either way, which
    // counts as still moving and skips the turn-away.
    while (Time.time < StartTime + 2f && T.localRotation.eulerAngles.z <= RotZ + AngleLimit && T.localRotation.eulerAngles.z >= RotZ - AngleLimit)
    {
      yield return null;
    }
    // Only a loop that ran out its full two seconds reaches the turn-away call; an early exit
    // leaves the enemy alone.
    if (Time.time > StartTime + 2f)
    {
      T.parent.GetComponent<Enemy>().ForceDirectionAwayFormTarget();
    }
    CheckingIfStuck = false;
  }

  /// <summary>
  /// Scales the four swing stats from their baselines, so passing 1 restores them exactly; boss
  /// weapons are never changed. The gem setter writes the same fields from the same baselines, so
  /// whichever of the two runs last decides the values and the two bonuses do not stack.
  /// </summary>
  public void SetSkullBonusMultiplier(float skullBonusMultiplier)
  {
    if (!IsBossWeapon)
    {
      SetAngularVelocityMax(AngularVelocityMaxOriginal * skullBonusMultiplier);
      SetDamageMultiplier(DamageMultiplierOriginal * skullBonusMultiplier);
      SetPushForce(PushForceOriginal * skullBonusMultiplier);
      SetRotationForce(RotationForceOriginal * skullBonusMultiplier);
      // A factor of exactly 1 or below clears the flag, which makes SetHitParticleSystems go back
      // to plain sparks.
      if (skullBonusMultiplier > 1f)
      {
        SkullBonusActive = true;
      }
      else
      {
        SkullBonusActive = false;
      }
    }
  }

  /// <summary>
  /// Picks the sprite for the current upgrade level: level 2 adds "+" and level 3 adds "++" to the
  /// name, and any other level uses the bare name. Objects with any other name keep the sprite they
  /// have.
  /// </summary>
  public void ChangeWeaponSprite()
  {
    string UpgradeSuffix = "";
    if (WeaponUpgradeLevel == 2)
    {
      UpgradeSuffix = "+";
    }
    else if (WeaponUpgradeLevel == 3)
    {
      UpgradeSuffix = "++";
    }
    if (T.name == "Axe")
    {
      GetComponent<tk2dSprite>().SetSprite("axe" + UpgradeSuffix);
    }
    else if (T.name == "BroadSword")
    {
      GetComponent<tk2dSprite>().SetSprite("broadsword" + UpgradeSuffix);
    }
    else if (T.name == "Scimitar")
    {
      GetComponent<tk2dSprite>().SetSprite("scimitar" + UpgradeSuffix);
    }
    else if (T.name == "TwinBlade")
    {
      GetComponent<tk2dSprite>().SetSprite("twinblade" + UpgradeSuffix);
    }
  }

  /// <summary>
  /// Works like the skull setter, but an active bonus also adds a flat 10 to push force and plays a
  /// burst of power-up, electric and smoke effects with a shock sound. For example, with baseline
  /// push 20 and factor 1.5 the push becomes 40.
  /// </summary>
  public void SetGemBonusMultiplier(float gemBonusMultiplier)
  {
    if (!IsBossWeapon)
    {
      SetAngularVelocityMax(AngularVelocityMaxOriginal * gemBonusMultiplier);
      SetDamageMultiplier(DamageMultiplierOriginal * gemBonusMultiplier);
      SetRotationForce(RotationForceOriginal * gemBonusMultiplier);
      if (gemBonusMultiplier > 1f)
      {
        SetPushForce(PushForceOriginal * gemBonusMultiplier + 10f);
        StartCoroutine(EmitPowerUpParticles(T.position, 0.5f));
        StartCoroutine(EmitElectrixplosionParticles(T.position, 2f, 0.3f));
        StartCoroutine(EmitSmokeParticles(T.position, 1f));
        WeaponAudioScript.PlayShockSound();
      }
      else
      {
        SetPushForce(PushForceOriginal * gemBonusMultiplier);
      }
      // The gem flag is derived from the resulting damage multiplier, not from the factor passed
      // in, and it also starts or stops the looping electric sound.
      if (DamageMultiplier > DamageMultiplierOriginal)
      {
        GemBonusActive = true;
        WeaponAudioScript.StartLoopingElectricitySound();
      }
      else
      {
        GemBonusActive = false;
        WeaponAudioScript.StopLoopingElectricitySound();
      }
    }
  }

  /// <summary>
  /// Small wielders get a reduced cap; for example VelMax 1000 with WielderScale 0.7 gives 700.
  /// Wielders at scale 1 or more use the value as given and are never scaled up.
  /// </summary>
  public void SetAngularVelocityMax(float VelMax)
  {
    AngularVelocityMax = VelMax;
    if (WielderScale < 1f)
    {
      AngularVelocityMax *= WielderScale;
    }
  }

  /// <summary>
  /// Same small-wielder reduction as the speed cap, applied to the torque added each physics step.
  /// </summary>
  public void SetRotationForce(float RotForce)
  {
    RotationForce = RotForce;
    if (WielderScale < 1f)
    {
      RotationForce *= WielderScale;
    }
  }

  public void SetPushForce(float Force)
  {
    PushForce = Force;
  }

  /// <summary>
  /// Enemy weapons are scaled by their enemy's scale multiplier; for any other layer the value is
  /// stored as passed.
  /// </summary>
  public void SetDamageMultiplier(float DmgMultiplier)
  {
    if (gameObject.layer == LayerMask.NameToLayer("EnemyWeapon"))
    {
      DamageMultiplier = DmgMultiplier * T.parent.GetComponent<Enemy>().GetScaleMultiplier();
    }
    else if (GameMaster.GM.GetGameMode() == "2p")
    {
      DamageMultiplier = DmgMultiplier;
    }
    else
    {
      DamageMultiplier = DmgMultiplier;
    }
  }

  public int GetAngVelDirectionMultiplier()
  {
    return AngVelDirectionMultiplier;
  }

  /// <summary>
  /// Shows the electric animation child and tints the sprite; GemBonusAnimObject is only looked up
  /// for hero weapons in SetStartVars.
  /// </summary>
  public void ActivateElectricity()
  {
    GemBonusAnimObject.SetActive(true);
    gameObject.GetComponent<tk2dSprite>().color = ElectricityBonusColor;
  }

  public void DeactivateElectricity()
  {
    GemBonusAnimObject.SetActive(false);
    gameObject.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f);
  }

  public void ActivateSkullPower()
  {
    SkullPowerShine.SetActive(true);
    SetSkullBonusMultiplier(SkullBonusMultiplier);
  }

  /// <summary>
  /// Enemy weapons reach this during setup, hence the null check on the shine object;
  /// AlwaysUseSkullPower keeps the bonus on regardless of calls here.
  /// </summary>
  public void DeactivateSkullPower()
  {
    if (SkullPowerShine && !AlwaysUseSkullPower)
    {
      SkullPowerShine.SetActive(false);
      SetSkullBonusMultiplier(1f);
    }
  }

  /// <summary>
  /// One-time setup run from Start: it sets the team filters and difficulty from the parent's tag,
  /// gets base stats from the camera's Properties script, saves them as the baselines, configures
  /// physics and the trail, and fills the particle pools from named scene objects. All six pools
  /// and both audio and launcher lookups must exist before any hit or bonus effect plays.
  /// </summary>
  private void SetStartVars()
  {
    if (T.parent.tag == "Player")
    {
      CanHitHero = false;
      CanHitEnemies = true;
      // Outside versus mode player one's weapon never hurts player two, and within versus mode it
      // still does not when the match is set to only count deaths from falling off.
      if (GameMaster.GM.GetGameMode() != "vs")
      {
        CanHitHero2 = false;
      }
      else if (GameMaster.GM.GetOnlyDieByFallingOff())
      {
        CanHitHero2 = false;
      }
      GemBonusAnimObject = T.FindChild("ElectricityParent").gameObject;
      DeactivateElectricity();
    }
    else if (T.parent.tag == "Player2")
    {
      CanHitHero2 = false;
      CanHitEnemies = true;
      if (GameMaster.GM.GetGameMode() != "vs")
      {
        CanHitHero = false;
      }
      else if (GameMaster.GM.GetOnlyDieByFallingOff())
      {
        CanHitHero = false;
      }
      GemBonusAnimObject = T.FindChild("ElectricityParent").gameObject;
      DeactivateElectricity();
      // Player two's weapon starts spinning the opposite way to player one's.
      AngVelDirectionMultiplier = -AngVelDirectionMultiplier;
    }
    else if (T.parent.tag == "Enemy")
    {
      // Enemy weapons hurt both heroes but never other enemies.
      CanHitHero = true;
      CanHitEnemies = false;
      CanHitHero2 = true;
      if (T.parent.GetComponent<Enemy>().GetIsBoss())
      {
        DifficultyMultiplier = T.parent.GetComponent<Enemy>().GetBossDifficultyMultiplier();
      }
      else
      {
        DifficultyMultiplier = T.parent.GetComponent<Enemy>().GetDifficultyMultiplier();
      }
      DeactivateSkullPower();
    }
    if (T.parent.tag == "Player" || T.parent.tag == "Player2")
    {
      // Upgrade levels 1, 2 and 3 map to difficulty 0.95, 1 and 1.05; any other level leaves the
      // value at its previous value, which is 1 for a hero weapon.
      WeaponUpgradeLevel = LevelArraysInfo.LAI.GetWeaponUpgradeLevelByName(T.name);
      if (WeaponUpgradeLevel == 1)
      {
        DifficultyMultiplier = 0.95f;
      }
      else if (WeaponUpgradeLevel == 2)
      {
        DifficultyMultiplier = 1f;
      }
      else if (WeaponUpgradeLevel == 3)
      {
        DifficultyMultiplier = 1.05f;
      }
      ChangeWeaponSprite();
    }
    OwnSprite = GetComponent<tk2dSprite>();
    PropertiesScript = Camera.main.GetComponent<Properties>();
    // Parents scaled below 1 on x get 0.7 passed to SetWeaponProperties instead of 1.
    if (T.parent.localScale.x < 1f)
    {
      PropertiesScript.SetWeaponProperties(T.name, T.parent.name, this, DifficultyMultiplier, 0.7f);
    }
    else
    {
      PropertiesScript.SetWeaponProperties(T.name, T.parent.name, this, DifficultyMultiplier, 1f);
    }
    // The baselines are copied right after SetWeaponProperties has received this component, so
    // whatever values it leaves in these fields become what the bonus setters later multiply.
    AngularVelocityMaxOriginal = AngularVelocityMax;
    DamageMultiplierOriginal = DamageMultiplier;
    PushForceOriginal = PushForce;
    RotationForceOriginal = RotationForce;
    GetComponent<Rigidbody2D>().gravityScale = 0f;
    RotationForce += RotationForce * GetComponent<Rigidbody2D>().gravityScale / 2f;
    RotationForceOriginal = RotationForce;
    // Continuous collision detection keeps a fast-spinning blade from skipping past thin colliders
    // between physics steps.
    GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
    WeaponJoint = GetComponent<SpringJoint2D>();
    // Ties the weapon's spring joint to the wielder's body, which is what keeps the weapon
    // attached while it spins.
    WeaponJoint.connectedBody = T.parent.GetComponent<Rigidbody2D>();
    TrailAnchor = T.FindChild("TrailAnchor");
    Trail = TrailAnchor.GetComponent<TrailRenderer>();
    // The trail's configured duration is saved so ActivateWeaponTrail can restore it after
    // DeactivateWeaponTrail sets it to zero.
    TrailTime = Trail.time;
    Trail.sortingLayerName = "Background";
    Trail.sortingOrder = 2;
    if (GameMaster.GM.GetLowPerformanceSettingsOn())
    {
      Trail.enabled = false;
    }
    GameObject SmokeParticlesParent = GameObject.Find("SmokeParticlesParent");
    // Each pool array is sized from the parent's child count, then filled with the systems found
    // under that parent with emission switched off, and the index is reset to zero for round-robin
    // use. The same pattern repeats for each of the six effect pools.
    SmokeParticleSystems = new ParticleSystem[SmokeParticlesParent.transform.childCount];
    foreach (ParticleSystem PS in SmokeParticlesParent.GetComponentsInChildren<ParticleSystem>())
    {
      SmokeParticleSystems[SmokeParticleSystemsIndex] = PS;
      PS.enableEmission = false;
      SmokeParticleSystemsIndex++;
    }
    SmokeParticleSystemsIndex = 0;
    GameObject ExplosionParticlesParent = GameObject.Find("ExplosionParticlesParent");
    ExplosionParticleSystems = new ParticleSystem[ExplosionParticlesParent.transform.childCount];
    foreach (ParticleSystem PS in ExplosionParticlesParent.GetComponentsInChildren<ParticleSystem>())
    {
      ExplosionParticleSystems[ExplosionParticleSystemsIndex] = PS;
      PS.enableEmission = false;
      ExplosionParticleSystemsIndex++;
    }
    ExplosionParticleSystemsIndex = 0;
    GameObject ElectrixplosionParticlesParent = GameObject.Find("ElectrixplosionParticlesParent");
    ElectrixplosionParticleSystems = new ParticleSystem[ElectrixplosionParticlesParent.transform.childCount];
    foreach (ParticleSystem PS in ElectrixplosionParticlesParent.GetComponentsInChildren<ParticleSystem>())
    {
      ElectrixplosionParticleSystems[ElectrixplosionParticleSystemsIndex] = PS;
      PS.enableEmission = false;
      ElectrixplosionParticleSystemsIndex++;
    }
    ElectrixplosionParticleSystemsIndex = 0;
    GameObject SparkParticlesParent = GameObject.Find("SparkParticlesParent");
    SparkParticleSystems = new ParticleSystem[SparkParticlesParent.transform.childCount];
    foreach (ParticleSystem PS in SparkParticlesParent.GetComponentsInChildren<ParticleSystem>())
    {
      SparkParticleSystems[SparkParticleSystemsIndex] = PS;
      PS.enableEmission = false;
      SparkParticleSystemsIndex++;
    }
    SparkParticleSystemsIndex = 0;
    GameObject ShatterParticlesParent = GameObject.Find("ShatterParticlesParent");
    ShatterParticleSystems = new ParticleSystem[ShatterParticlesParent.transform.childCount];
    foreach (ParticleSystem PS in ShatterParticlesParent.GetComponentsInChildren<ParticleSystem>())
    {
      ShatterParticleSystems[ShatterParticleSystemsIndex] = PS;
      PS.enableEmission = false;
      ShatterParticleSystemsIndex++;
    }
    ShatterParticleSystemsIndex = 0;
    GameObject PowerUpParticlesParent = GameObject.Find("PowerUpParticlesParent");
    PowerUpParticleSystems = new ParticleSystem[PowerUpParticlesParent.transform.childCount];
    foreach (ParticleSystem PS in PowerUpParticlesParent.GetComponentsInChildren<ParticleSystem>())
    {
      PowerUpParticleSystems[PowerUpParticleSystemsIndex] = PS;
      PS.enableEmission = false;
      PowerUpParticleSystemsIndex++;
    }
    PowerUpParticleSystemsIndex = 0;
    WeaponAudioScript = T.parent.GetComponentInChildren<WeaponAudioController>();
    LauncherHandlerScript = GameObject.Find("LauncherHandler").GetComponent<LauncherHandler>();
  }

  /// <summary>
  /// Activate and Deactivate gate both the torque loop and the collider, so an inactive weapon
  /// neither swings nor hits.
  /// </summary>
  public void Activate()
  {
    IsActive = true;
    GetComponent<Collider2D>().enabled = true;
  }

  public void Deactivate()
  {
    IsActive = false;
    GetComponent<Collider2D>().enabled = false;
  }

  /// <summary>
  /// Restoring the saved time matters because DeactivateWeaponTrail zeroes it, which clears any
  /// trail left from before.
  /// </summary>
  public void ActivateWeaponTrail()
  {
    foreach (TrailRenderer trailRenderer in T.GetComponentsInChildren<TrailRenderer>())
    {
      trailRenderer.time = TrailTime;
      trailRenderer.enabled = true;
    }
  }

  public void DeactivateWeaponTrail()
  {
    foreach (TrailRenderer trailRenderer in T.GetComponentsInChildren<TrailRenderer>())
    {
      trailRenderer.time = 0f;
      trailRenderer.enabled = false;
    }
  }

  public float GetRotationForce()
  {
    return RotationForce;
  }

  /// <summary>
  /// Reverses the torque sign and mirrors the weapon and its trail anchor on x so the blade faces
  /// the new direction; hero weapons also play the start-swing sound.
  /// </summary>
  public void ChangeSwingDirection()
  {
    AngVelDirectionMultiplier = -AngVelDirectionMultiplier;
    T.localScale = new Vector3(-T.localScale.x, T.localScale.y, T.localScale.z);
    if (TrailAnchor)
    {
      TrailAnchor.localScale = new Vector3(-TrailAnchor.localScale.x, TrailAnchor.localScale.y, TrailAnchor.localScale.z);
    }
    if (T.parent.tag == "Player" || T.parent.tag == "Player2")
    {
      if (WeaponAudioScript)
      {
        WeaponAudioScript.PlayStartSwinging();
      }
    }
  }

  /// <summary>
  /// Only flips when the torque sign is positive, so after this call torque is negative, which
  /// turns clockwise in Unity 2D; calling it again does nothing.
  /// </summary>
  public void SwingDirectionRight()
  {
    if (AngVelDirectionMultiplier > 0)
    {
      ChangeSwingDirection();
    }
  }

  /// <summary>
  /// Counterpart of SwingDirectionRight: leaves the torque sign positive, turning counterclockwise.
  /// </summary>
  public void SwingDirectionLeft()
  {
    if (AngVelDirectionMultiplier < 0)
    {
      ChangeSwingDirection();
    }
  }

  /// <summary>
  /// Forces the negative torque sign and positive x scales without playing any sound, whatever
  /// direction the weapon had, including player two's starting flip.
  /// </summary>
  public void ResetWeapon()
  {
    AngVelDirectionMultiplier = Mathf.Abs(AngVelDirectionMultiplier) * -1;
    T.localScale = new Vector3(Mathf.Abs(T.localScale.x), T.localScale.y, T.localScale.z);
    if (TrailAnchor)
    {
      TrailAnchor.localScale = new Vector3(Mathf.Abs(TrailAnchor.localScale.x), TrailAnchor.localScale.y, TrailAnchor.localScale.z);
    }
  }

  public void StartSwinging()
  {
    IsSwinging = true;
  }

  /// <summary>
  /// Pauses swinging for 0.15 seconds times the multiplier of scaled game time, then resumes; for
  /// example a multiplier of 3 gives 0.45 seconds. Other weapons start it on the target weapon, so
  /// the coroutine runs on the caller and ends early if the caller is disabled, leaving the target
  /// paused.
  /// </summary>
  private IEnumerator StopSwingingForAWhile(float timeMultiplier = 1f)
  {
    IsSwinging = false;
    float StartTime = Time.time;
    while (Time.time < StartTime + 0.15f * timeMultiplier)
    {
      yield return null;
    }
    StartSwinging();
  }

  public void StopSwinging()
  {
    IsSwinging = false;
    // Unlike a timed pause this also kills the current spin, so the weapon hangs still on its
    // joint.
    GetComponent<Rigidbody2D>().angularVelocity = 0f;
    if (T.parent.tag == "Player" || T.parent.tag == "Player2")
    {
      WeaponAudioScript.PlayChangeDirection();
    }
  }

  public bool GetIsSwinging()
  {
    return IsSwinging;
  }

  /// <summary>
  /// Chooses the hit effect in priority order: gem bonus gives smoke and electric bursts, skull
  /// bonus or a forced fire effect gives smoke and explosions, and otherwise sparks and smoke. The
  /// first two also play the shock sound.
  /// </summary>
  private void SetHitParticleSystems(float effectScale, Vector2 pointOfContact, bool forceFireEffect = false)
  {
    if (GemBonusActive)
    {
      WeaponAudioScript.PlayShockSound();
      StartCoroutine(EmitSmokeParticles(pointOfContact, effectScale));
      StartCoroutine(EmitElectrixplosionParticles(pointOfContact, effectScale));
    }
    else if (SkullBonusActive || forceFireEffect)
    {
      WeaponAudioScript.PlayShockSound();
      StartCoroutine(EmitSmokeParticles(pointOfContact, effectScale));
      StartCoroutine(EmitExplosionParticles(pointOfContact, effectScale));
    }
    else
    {
      StartCoroutine(EmitSparkParticles(pointOfContact, effectScale));
      StartCoroutine(EmitSmokeParticles(pointOfContact, effectScale));
    }
  }

  /// <summary>
  /// Moves the next pooled smoke system to the hit point, keeping its own z, emits for the given
  /// real-time seconds, then stops emission and advances the pool index. The index only moves after
  /// the wait, so calls started within that window reuse and reposition the same system.
  /// </summary>
  private IEnumerator EmitSmokeParticles(Vector2 pointOfContact, float multiplier = 1f, Color particleColor = default(Color), float seconds = 0.3f)
  {
    SmokeParticleSystems[SmokeParticleSystemsIndex].transform.position = new Vector3(pointOfContact.x, pointOfContact.y, SmokeParticleSystems[SmokeParticleSystemsIndex].transform.position.z);
    SmokeParticleSystems[SmokeParticleSystemsIndex].startColor = new Color(0.7f, 0.7f, 0.7f);
    // Negative gravity makes the smoke particles drift upward.
    SmokeParticleSystems[SmokeParticleSystemsIndex].gravityModifier = -3f;
    SmokeParticleSystems[SmokeParticleSystemsIndex].startSize = multiplier * 0.8f;
    SmokeParticleSystems[SmokeParticleSystemsIndex].enableEmission = true;
    if (!SmokeParticleSystems[SmokeParticleSystemsIndex].isPlaying)
    {
      SmokeParticleSystems[SmokeParticleSystemsIndex].Play();
    }
    // Real time is used so the burst length does not change when the game's time scale does.
    float StartTime = Time.realtimeSinceStartup;
    while (Time.realtimeSinceStartup < StartTime + seconds)
    {
      yield return null;
    }
    SmokeParticleSystems[SmokeParticleSystemsIndex].enableEmission = false;
    // Wraps after the last system; for a pool of 4, index 3 goes back to 0.
    if (SmokeParticleSystemsIndex >= SmokeParticleSystems.Length - 1)
    {
      SmokeParticleSystemsIndex = 0;
    }
    else
    {
      SmokeParticleSystemsIndex++;
    }
  }

  /// <summary>
  /// Same pooled pattern as the smoke emitter for explosions, with particle size equal to the
  /// multiplier and no gravity.
  /// </summary>
  private IEnumerator EmitExplosionParticles(Vector2 pointOfContact, float multiplier = 1f, float seconds = 0.3f)
  {
    ExplosionParticleSystems[ExplosionParticleSystemsIndex].transform.position = new Vector3(pointOfContact.x, pointOfContact.y, ExplosionParticleSystems[ExplosionParticleSystemsIndex].transform.position.z);
    ExplosionParticleSystems[ExplosionParticleSystemsIndex].gravityModifier = 0f;
    ExplosionParticleSystems[ExplosionParticleSystemsIndex].startSize = multiplier;
    ExplosionParticleSystems[ExplosionParticleSystemsIndex].enableEmission = true;
    if (!ExplosionParticleSystems[ExplosionParticleSystemsIndex].isPlaying)
    {
      ExplosionParticleSystems[ExplosionParticleSystemsIndex].Play();
    }
    float StartTime = Time.realtimeSinceStartup;
    while (Time.realtimeSinceStartup < StartTime + seconds)
    {
      yield return null;
    }
    ExplosionParticleSystems[ExplosionParticleSystemsIndex].enableEmission = false;
    if (ExplosionParticleSystemsIndex >= ExplosionParticleSystems.Length - 1)
    {
      ExplosionParticleSystemsIndex = 0;
    }
    else
    {
      ExplosionParticleSystemsIndex++;
    }
  }

  /// <summary>
  /// Same pooled pattern for electric bursts; SetGemBonusMultiplier uses a size of 2 for the
  /// power-up flash.
  /// </summary>
  private IEnumerator EmitElectrixplosionParticles(Vector2 pointOfContact, float multiplier = 1f, float seconds = 0.3f)
  {
    ElectrixplosionParticleSystems[ElectrixplosionParticleSystemsIndex].transform.position = new Vector3(pointOfContact.x, pointOfContact.y, ElectrixplosionParticleSystems[ElectrixplosionParticleSystemsIndex].transform.position.z);
    ElectrixplosionParticleSystems[ElectrixplosionParticleSystemsIndex].gravityModifier = 0f;
    ElectrixplosionParticleSystems[ElectrixplosionParticleSystemsIndex].startSize = multiplier;
    ElectrixplosionParticleSystems[ElectrixplosionParticleSystemsIndex].enableEmission = true;
    if (!ElectrixplosionParticleSystems[ElectrixplosionParticleSystemsIndex].isPlaying)
    {
      ElectrixplosionParticleSystems[ElectrixplosionParticleSystemsIndex].Play();
    }
    float StartTime = Time.realtimeSinceStartup;
    while (Time.realtimeSinceStartup < StartTime + seconds)
    {
      yield return null;
    }
    ElectrixplosionParticleSystems[ElectrixplosionParticleSystemsIndex].enableEmission = false;
    if (ElectrixplosionParticleSystemsIndex >= ElectrixplosionParticleSystems.Length - 1)
    {
      ElectrixplosionParticleSystemsIndex = 0;
    }
    else
    {
      ElectrixplosionParticleSystemsIndex++;
    }
  }

  /// <summary>
  /// Same pooled pattern for sparks, but with a shorter 0.2-second default burst.
  /// </summary>
  private IEnumerator EmitSparkParticles(Vector2 pointOfContact, float multiplier = 1f, float seconds = 0.2f)
  {
    SparkParticleSystems[SparkParticleSystemsIndex].transform.position = new Vector3(pointOfContact.x, pointOfContact.y, SparkParticleSystems[SparkParticleSystemsIndex].transform.position.z);
    SparkParticleSystems[SparkParticleSystemsIndex].gravityModifier = 0f;
    SparkParticleSystems[SparkParticleSystemsIndex].startSize = multiplier;
    SparkParticleSystems[SparkParticleSystemsIndex].enableEmission = true;
    if (!SparkParticleSystems[SparkParticleSystemsIndex].isPlaying)
    {
      SparkParticleSystems[SparkParticleSystemsIndex].Play();
    }
    float StartTime = Time.realtimeSinceStartup;
    while (Time.realtimeSinceStartup < StartTime + seconds)
    {
      yield return null;
    }
    SparkParticleSystems[SparkParticleSystemsIndex].enableEmission = false;
    if (SparkParticleSystemsIndex >= SparkParticleSystems.Length - 1)
    {
      SparkParticleSystemsIndex = 0;
    }
    else
    {
      SparkParticleSystemsIndex++;
    }
  }

  /// <summary>
  /// Public variant of the pooled pattern for the shatter effect on wood and arrows.
  /// </summary>
  public IEnumerator EmitShatterParticles(Vector2 pointOfContact, float multiplier = 1f, float seconds = 0.3f)
  {
    ShatterParticleSystems[ShatterParticleSystemsIndex].transform.position = new Vector3(pointOfContact.x, pointOfContact.y, ShatterParticleSystems[ShatterParticleSystemsIndex].transform.position.z);
    ShatterParticleSystems[ShatterParticleSystemsIndex].gravityModifier = 0f;
    ShatterParticleSystems[ShatterParticleSystemsIndex].startSize = multiplier;
    ShatterParticleSystems[ShatterParticleSystemsIndex].enableEmission = true;
    if (!ShatterParticleSystems[ShatterParticleSystemsIndex].isPlaying)
    {
      ShatterParticleSystems[ShatterParticleSystemsIndex].Play();
    }
    float StartTime = Time.realtimeSinceStartup;
    while (Time.realtimeSinceStartup < StartTime + seconds)
    {
      yield return null;
    }
    ShatterParticleSystems[ShatterParticleSystemsIndex].enableEmission = false;
    if (ShatterParticleSystemsIndex >= ShatterParticleSystems.Length - 1)
    {
      ShatterParticleSystemsIndex = 0;
    }
    else
    {
      ShatterParticleSystemsIndex++;
    }
  }

  /// <summary>
  /// Power-up bursts keep the particle size configured on the system; only position, gravity and
  /// emission are set.
  /// </summary>
  public IEnumerator EmitPowerUpParticles(Vector2 pointOfContact, float seconds = 0.5f)
  {
    PowerUpParticleSystems[PowerUpParticleSystemsIndex].transform.position = new Vector3(pointOfContact.x, pointOfContact.y, PowerUpParticleSystems[PowerUpParticleSystemsIndex].transform.position.z);
    PowerUpParticleSystems[PowerUpParticleSystemsIndex].gravityModifier = 0f;
    PowerUpParticleSystems[PowerUpParticleSystemsIndex].enableEmission = true;
    if (!PowerUpParticleSystems[PowerUpParticleSystemsIndex].isPlaying)
    {
      PowerUpParticleSystems[PowerUpParticleSystemsIndex].Play();
    }
    float StartTime = Time.realtimeSinceStartup;
    while (Time.realtimeSinceStartup < StartTime + seconds)
    {
      yield return null;
    }
    PowerUpParticleSystems[PowerUpParticleSystemsIndex].enableEmission = false;
    if (PowerUpParticleSystemsIndex >= PowerUpParticleSystems.Length - 1)
    {
      PowerUpParticleSystemsIndex = 0;
    }
    else
    {
      PowerUpParticleSystemsIndex++;
    }
  }

  /// <summary>
  /// Turns off collision between the two colliders for a short real-time span, then turns it back
  /// on.
  /// </summary>
  private IEnumerator IgnoreCollisionForSeconds(Collider2D colliderOne, Collider2D colliderTwo, float seconds = 0.1f)
  {
    Physics2D.IgnoreCollision(colliderOne, colliderTwo);
    float StartTime = Time.realtimeSinceStartup;
    while (Time.realtimeSinceStartup < StartTime + seconds)
    {
      yield return null;
    }
    Physics2D.IgnoreCollision(colliderOne, colliderTwo, false);
  }

  /// <summary>
  /// Counts hits that land within 0.35 seconds of the previous one. The third quick hit and later
  /// ones score ceil(25 + 25 × count): 100, 125, 150, then 175 at the sixth, after which the count
  /// resets to 0 so the next quick hit starts again at 1. A slower hit restarts the count at 1.
  /// </summary>
  private void ComboChecker(Vector2 hitPosition)
  {
    Vector3 position = new Vector3(hitPosition.x, hitPosition.y, 0f);
    if (Time.time <= ComboLatestHitTime + ComboWithinSeconds)
    {
      ComboHitsCounter += 1f;
      if (ComboHitsCounter > 2f)
      {
        if (GameMaster.GM.GetGameMode() != "vs")
        {
          int ComboScore = Mathf.CeilToInt(25f + 25f * ComboHitsCounter);
          ScoreUI.SUI.AddScore(ComboScore, position, true);
          BonusMessageHandler.BMH.SendNewMessage("COMBO!\n+" + ComboScore, position);
          WeaponAudioScript.PlayHappyYellSound();
          // Only the third hit in a chain is reported to GameMaster, so one chain counts once
          // however long it runs.
          if (ComboHitsCounter == 3f)
          {
            GameMaster.GM.AddComboHit(name);
          }
        }
        else
        {
          BonusMessageHandler.BMH.SendNewMessage("COMBO!", position);
        }
      }
      if (ComboHitsCounter > 5f)
      {
        ComboHitsCounter = 0f;
      }
    }
    else
    {
      ComboHitsCounter = 1f;
    }
    ComboLatestHitTime = Time.time;
  }

  /// <summary>
  /// Three in four hits (Random.Range 0 to 4 below 3) are checked. Outside versus mode a hit is
  /// critical when damage exceeds 60 + 110 × DamageMultiplier; with multiplier 1 that is 170, so
  /// raw dmg above 170 counts. Versus mode uses a base of 30 instead and gives no score.
  /// </summary>
  private void CheckForCriticalStrikes(float damage, Vector2 hitPosition)
  {
    if (Random.Range(0f, 4f) < 3f)
    {
      Vector3 position = new Vector3(hitPosition.x, hitPosition.y, 0f);
      if (GameMaster.GM.GetGameMode() != "vs")
      {
        if (damage > 60.0 + DamageMultiplier * 110.0)
        {
          ScoreUI.SUI.AddScore(200, position, true);
          BonusMessageHandler.BMH.SendNewMessage("CRITICAL!!!\n+200", position);
          GameMaster.GM.ShakeFXOnHit(3f);
          WeaponAudioScript.PlayHappyYellSound();
          GameMaster.GM.AddCriticalHit(name);
        }
      }
      else if (damage > 30.0 + DamageMultiplier * 110.0)
      {
        BonusMessageHandler.BMH.SendNewMessage("CRITICAL!!!", position);
        WeaponAudioScript.PlayHappyYellSound();
      }
    }
  }

  /// <summary>
  /// Resolves a hit by tag: wooden or breakable props, enemies, heroes, the pink knight, heads and
  /// boots, and other weapons, with arrows handled first on their own. Damage and push are both
  /// scaled by the weapon's speed at impact, and the sound, effects, combo and critical checks only
  /// play when the target is not already taking damage, while TakeDamage is still called on every
  /// contact.
  /// </summary>
  private void OnCollisionEnter2D(Collision2D Other)
  {
    float dmg = 0f;
    float EffectScale = 1f;
    // Arrows are destroyed on contact and the checks below still run; no branch below matches the
    // arrow tag, so dmg stays 0 for them.
    if (Other.collider.tag == "Arrow" && Other.collider.GetComponent<Arrow>())
    {
      Other.collider.GetComponent<Arrow>().DestroyArrow();
      WeaponAudioScript.PlayWeaponOnWoodSound();
      StartCoroutine(EmitShatterParticles(Other.contacts[0].point));
    }
    if (Other.collider.tag == "Breakable" || Other.collider.tag == "Enemy" || Other.collider.tag == "Weapon" || Other.collider.tag == "Player" || Other.collider.tag == "Player2" || Other.collider.tag == "Head" || Other.collider.tag == "Boot" || Other.collider.tag == "PinkKnight")
    {
      // Squared speed is the raw damage, clamped to 50..250. With DamageMultiplier 1 and a speed
      // of 10, dmg is 100 and the effect scale is 100 / 16 = 6.25, clamped to 3; any hit with dmg
      // × multiplier under 24 gets the 1.5 minimum.
      dmg = GetComponent<Rigidbody2D>().velocity.sqrMagnitude;
      if (dmg < 50f)
      {
        dmg = 50f;
      }
      else if (dmg > 250f)
      {
        dmg = 250f;
      }
      // Damage is reported to GameMaster for every contact with these tags, whether or not the
      // team filters later let it hurt the target.
      GameMaster.GM.AddDmg(T.name, dmg * DamageMultiplier);
      EffectScale = dmg * DamageMultiplier / 16f;
      if (EffectScale < 1.5f)
      {
        EffectScale = 1.5f;
      }
      else if (EffectScale > 3f)
      {
        EffectScale = 3f;
      }
    }
    // Ground is tested by layer first, so a collider on the ground layer only gets the ground
    // sound even if its tag matches a later branch.
    if (Other.collider.gameObject.layer == LayerMask.NameToLayer("Ground"))
    {
      WeaponAudioScript.PlayWeaponOnGroundSound();
    }
    else if (Other.collider.tag == "Breakable")
    {
      Breakable BreakableScript = Other.gameObject.GetComponent<Breakable>();
      // Plain breakables shatter with a wood sound; skulls and balls get the fire effect instead,
      // but only when the wielder is not an enemy. Push on breakables is half of what other
      // targets get.
      if (!BreakableScript.GetTakingDamage() && BreakableScript.name != "Skull" && BreakableScript.name != "Ball")
      {
        WeaponAudioScript.PlayWeaponOnWoodSound();
        StartCoroutine(EmitShatterParticles(Other.contacts[0].point));
      }
      else if (BreakableScript.name == "Skull" && !BreakableScript.GetTakingDamage() && T.parent.tag != "Enemy")
      {
        SetHitParticleSystems(EffectScale, Other.contacts[0].point, true);
        WeaponAudioScript.PlayWeaponOnWoodSound();
      }
      else if (BreakableScript.name == "Ball" && !BreakableScript.GetTakingDamage() && T.parent.tag != "Enemy")
      {
        SetHitParticleSystems(EffectScale, Other.contacts[0].point, true);
        WeaponAudioScript.PlayWeaponOnWeaponSound();
      }
      BreakableScript.TakeDamage(dmg * DamageMultiplier, dmg * PushForce / 2f, gameObject);
    }
    else if (Other.collider.tag == "Enemy" && CanHitEnemies)
    {
      Enemy EnemyScript = Other.gameObject.GetComponent<Enemy>();
      // Effects, combo and critical checks only run on the first contact while the enemy is not
      // already taking damage, but TakeDamage is still called on every contact.
      if (!EnemyScript.GetTakingDamage())
      {
        WeaponAudioScript.PlayWeaponOnSkeletonSound(EnemyScript.transform.localScale.x);
        SetHitParticleSystems(EffectScale, Other.contacts[0].point);
        ComboChecker(Other.contacts[0].point);
        CheckForCriticalStrikes(dmg * DamageMultiplier, Other.contacts[0].point);
      }
      EnemyScript.TakeDamage(dmg * DamageMultiplier, dmg * PushForce, gameObject, false, true);
      // A body hit pauses the enemy's own weapon for 0.45 seconds, or 0.6 with the gem bonus; this
      // branch applies it to bosses too.
      if (GemBonusActive)
      {
        StartCoroutine(EnemyScript.GetWeaponWieldedByEnemyScript().StopSwingingForAWhile(4f));
      }
      else
      {
        StartCoroutine(EnemyScript.GetWeaponWieldedByEnemyScript().StopSwingingForAWhile(3f));
      }
    }
    else if (Other.collider.tag == "Player" && CanHitHero)
    {
      Hero HeroScript = Other.gameObject.GetComponent<Hero>();
      if (!HeroScript.GetTakingDamage())
      {
        WeaponAudioScript.PlayWeaponOnHeroSound();
        SetHitParticleSystems(EffectScale, Other.contacts[0].point);
        // Hero-on-hero combos and criticals only count in versus mode.
        if (GameMaster.GM.GetGameMode() == "vs")
        {
          ComboChecker(Other.contacts[0].point);
          CheckForCriticalStrikes(dmg * DamageMultiplier, Other.contacts[0].point);
        }
      }
      HeroScript.TakeDamage(dmg * DamageMultiplier, dmg * PushForce, gameObject, false);
    }
    else if (Other.collider.tag == "Player2" && CanHitHero2)
    {
      Hero HeroScript = Other.gameObject.GetComponent<Hero>();
      if (!HeroScript.GetTakingDamage())
      {
        WeaponAudioScript.PlayWeaponOnHeroSound();
        SetHitParticleSystems(EffectScale, Other.contacts[0].point);
        if (GameMaster.GM.GetGameMode() == "vs")
        {
          ComboChecker(Other.contacts[0].point);
          CheckForCriticalStrikes(dmg * DamageMultiplier, Other.contacts[0].point);
        }
      }
      HeroScript.TakeDamage(dmg * DamageMultiplier, dmg * PushForce, gameObject, false);
    }
    else if (Other.collider.tag == "PinkKnight")
    {
      PinkKnight PinkKnightScript = Other.gameObject.GetComponent<PinkKnight>();
      if (!PinkKnightScript.GetTakingDamage())
      {
        WeaponAudioScript.PlayWeaponOnHeroSound();
        SetHitParticleSystems(EffectScale, Other.contacts[0].point);
      }
      PinkKnightScript.TakeDamage(dmg * DamageMultiplier, dmg * PushForce, gameObject, false);
    }
    else if (Other.collider.tag == "Head" || Other.collider.tag == "Boot")
    {
      bool isHeadHit = false;
      if (Other.collider.tag == "Head")
      {
        isHeadHit = true;
      }
      // Heads and boots are child colliders, so the owner is found through the parent's tag and
      // the hit is passed on with a flag telling head from boot.
      if (Other.collider.transform.parent.tag == "PinkKnight")
      {
        PinkKnight PinkKnightScript = Other.transform.parent.gameObject.GetComponent<PinkKnight>();
        if (!PinkKnightScript.GetTakingDamage())
        {
          WeaponAudioScript.PlayWeaponOnHeroSound();
          SetHitParticleSystems(EffectScale, Other.contacts[0].point);
        }
        PinkKnightScript.TakeDamage(dmg * DamageMultiplier, dmg * PushForce, gameObject, isHeadHit);
      }
      else if (Other.collider.transform.parent.tag == "Player" && CanHitHero)
      {
        Hero HeroScript = Other.transform.parent.gameObject.GetComponent<Hero>();
        if (!HeroScript.GetTakingDamage())
        {
          WeaponAudioScript.PlayWeaponOnHeroSound();
          SetHitParticleSystems(EffectScale, Other.contacts[0].point);
          if (GameMaster.GM.GetGameMode() == "vs")
          {
            ComboChecker(Other.contacts[0].point);
            CheckForCriticalStrikes(dmg * DamageMultiplier, Other.contacts[0].point);
          }
        }
        HeroScript.TakeDamage(dmg * DamageMultiplier, dmg * PushForce, gameObject, isHeadHit);
      }
      else if (Other.collider.transform.parent.tag == "Player2" && CanHitHero2)
      {
        Hero HeroScript = Other.transform.parent.gameObject.GetComponent<Hero>();
        if (!HeroScript.GetTakingDamage())
        {
          WeaponAudioScript.PlayWeaponOnHeroSound();
          SetHitParticleSystems(EffectScale, Other.contacts[0].point);
          if (GameMaster.GM.GetGameMode() == "vs")
          {
            ComboChecker(Other.contacts[0].point);
            CheckForCriticalStrikes(dmg * DamageMultiplier, Other.contacts[0].point);
          }
        }
        HeroScript.TakeDamage(dmg * DamageMultiplier, dmg * PushForce, gameObject, isHeadHit);
      }
      else
      {
        // A head or boot whose parent is not a hittable enemy ends the whole handler here, so
        // nothing after it runs for that contact.
        if (Other.collider.transform.parent.tag != "Enemy" || !CanHitEnemies)
        {
          return;
        }
        Enemy EnemyScript = Other.transform.parent.gameObject.GetComponent<Enemy>();
        EnemyScript.SetHasBeenHitByAPlayer();
        if (!EnemyScript.GetTakingDamage())
        {
          WeaponAudioScript.PlayWeaponOnSkeletonSound(EnemyScript.transform.localScale.x);
          SetHitParticleSystems(EffectScale, Other.contacts[0].point);
          ComboChecker(Other.contacts[0].point);
          CheckForCriticalStrikes(dmg * DamageMultiplier, Other.contacts[0].point);
          // Non-boss enemies hit on the head or boot have their weapon paused for 0.15 × (1 +
          // PushForce / 100) seconds, or with 2 as the base when the gem bonus is active;
          // PushForce 50 gives 0.225 or 0.375 seconds.
          if (!EnemyScript.GetIsBoss())
          {
            if (GemBonusActive)
            {
              StartCoroutine(Other.transform.parent.GetComponent<Enemy>().GetWeaponWieldedByEnemyScript().StopSwingingForAWhile(2f + PushForce / 100f));
            }
            else
            {
              StartCoroutine(Other.transform.parent.GetComponent<Enemy>().GetWeaponWieldedByEnemyScript().StopSwingingForAWhile(1f + PushForce / 100f));
            }
          }
        }
        EnemyScript.TakeDamage(dmg * DamageMultiplier, dmg * PushForce, gameObject, isHeadHit, true);
      }
    }
    else if (Other.collider.tag == "Weapon")
    {
      // Clash strength grows with push force; PushForce 20 gives 350 + 200 = 550.
      float WeaponClashForce = 350f + PushForce * 10f;
      if (Other.collider.transform.parent.tag == "Enemy" && CanHitEnemies)
      {
        WeaponAudioScript.PlayWeaponOnWeaponSound();
        Enemy EnemyScript = Other.collider.transform.parent.GetComponent<Enemy>();
        EnemyScript.SetHasBeenHitByAPlayer();
        // Against a non-boss the enemy's mass is lowered for a time and its weapon paused for 0.15
        // × (1.1 + PushForce / 90) seconds, or 1.5 as the base with the gem bonus. A boss weapon
        // is only paused, for PushForce / 100 × 0.15 seconds, and only with the gem bonus.
        if (!EnemyScript.GetIsBoss())
        {
          if (GemBonusActive)
          {
            StartCoroutine(EnemyScript.LowerMassForSeconds(0.55f - PushForce / 90f, 0.15f));
            StartCoroutine(Other.transform.GetComponent<WieldedWeapon>().StopSwingingForAWhile(1.5f + PushForce / 90f));
          }
          else
          {
            StartCoroutine(EnemyScript.LowerMassForSeconds(0.6f - PushForce / 90f, 0.15f));
            StartCoroutine(Other.transform.GetComponent<WieldedWeapon>().StopSwingingForAWhile(1.1f + PushForce / 90f));
          }
        }
        else if (GemBonusActive)
        {
          StartCoroutine(Other.transform.GetComponent<WieldedWeapon>().StopSwingingForAWhile(PushForce / 100f));
        }
      }
      else if (Other.collider.transform.parent.tag == "Player2")
      {
        WeaponAudioScript.PlayWeaponOnWeaponSound();
        // Dividing the angular velocity by itself gives 1 for any non-zero value, so the torque
        // added to the other weapon is always -PushForce × 0.5; the guard avoids dividing by zero.
        if (GetComponent<Rigidbody2D>().angularVelocity != 0f)
        {
          Other.transform.GetComponent<Rigidbody2D>().AddTorque(-GetComponent<Rigidbody2D>().angularVelocity / GetComponent<Rigidbody2D>().angularVelocity * PushForce * 0.5f);
        }
        if (GameMaster.GM.GetGameMode() == "vs")
        {
          // In versus mode the other hero's weapon is also shoved along this weapon's direction of
          // travel, by a part that grows with squared speed plus the flat clash force.
          Other.transform.GetComponent<Rigidbody2D>().AddForce(GetComponent<Rigidbody2D>().velocity.normalized * GetComponent<Rigidbody2D>().velocity.sqrMagnitude * PushForce * 0.1f + GetComponent<Rigidbody2D>().velocity.normalized * WeaponClashForce);
        }
      }
      else if (Other.collider.transform.parent.tag == "Player")
      {
        if (GetComponent<Rigidbody2D>().angularVelocity != 0f)
        {
          Other.transform.GetComponent<Rigidbody2D>().AddTorque(-GetComponent<Rigidbody2D>().angularVelocity / GetComponent<Rigidbody2D>().angularVelocity * PushForce * 0.5f);
        }
        if (GameMaster.GM.GetGameMode() == "vs")
        {
          Other.transform.GetComponent<Rigidbody2D>().AddForce(GetComponent<Rigidbody2D>().velocity.normalized * GetComponent<Rigidbody2D>().velocity.sqrMagnitude * PushForce * 0.1f + GetComponent<Rigidbody2D>().velocity.normalized * WeaponClashForce);
        }
      }
      // Every contact with a tagged weapon throws sparks at the contact point, sized by the effect
      // scale computed above.
      StartCoroutine(EmitSparkParticles(Other.contacts[0].point, EffectScale));
    }
  }
}
