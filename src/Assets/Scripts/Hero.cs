/*
 * Runs one player character, from setup through play to death. Awake collects the weapon children,
 * and Start reads the body-part sprites and the starting HP and mana. Each frame Update runs the
 * hit-flash timer, the fall check, CPU facing and gem bonus drain. TakeDamage applies knockback,
 * HP loss, bar updates and screen effects, but only outside the window left by an earlier hit. HP
 * at or below zero leads to ragdoll mode and Die, which report the death to the camera and
 * GameMaster, and a full mana bar turns on the gem bonus. ChooseWeapon must run before Start's CPU
 * swinging and before any hit, since it sets WeaponWieldedByHeroScript and GauntletSprite.
 */
using UnityEngine;
using System.Collections;

public class Hero : MonoBehaviour
{
    public PlayerButton PlayerButtonScript;
    Properties PropertiesScript;
    WieldedWeapon WeaponWieldedByHeroScript;

    tk2dSprite OwnSprite;

    Transform HeadTransform;
    tk2dSprite HeadSprite;
    tk2dSprite HeadSpriteGetHit;

    Transform LeftBoot;
    tk2dSprite LeftBootSprite;

    Transform RightBoot;
    tk2dSprite RightBootSprite;

    Transform WeaponObject;

    Transform GauntletObject;
    tk2dSprite GauntletSprite;

    /// <summary>
    /// Parallel arrays filled in Awake: index N in each refers to the same WieldedWeapon child.
    /// </summary>
    Transform[] WeaponsArray;
    WieldedWeapon[] WeaponScriptsArray;

    public Collider2D[] CharacterColliders;
    public PhysicsMaterial2D OriginalPhysicsMaterial;
    public PhysicsMaterial2D PhysicsMaterialInRagDoll;
    public ParticleSystem DeadSmokeParticles;

    public ManaBar ManaBarScript;
    public HPBar HPBarScript;
    float HP;
    float HPMax;
    float Mana;
    float ManaMax;
    bool IsDead;

    /// <summary>
    /// While TakingDamage is true, TakeDamageCounter counts seconds up to this limit, and further
    /// TakeDamage calls are ignored until it is reached.
    /// </summary>
    float TakeDamageCounterMax = 0.5F;
    float TakeDamageCounter;
    bool TakingDamage;

    Color TakingDamageColor = new Color(0.8f, 0.5f, 0.0f, 1.0f);
    Color DeadColor = new Color(0.3F, 0.3F, 0.6F, 1.0F);
    Color OriginalColor;

    bool GemBonusActive;
    /// <summary>
    /// Mana drained per second while the bonus runs, so a full bar of 130 lasts 2 seconds.
    /// </summary>
    float GemBonusCounterSpeed = 65F;
    float GemBonusMultiplier = 1.20F;

    FlashTexture ScreenFlash;

    public GameObject TargetHero;
    bool HeroCPUControlled;

    Transform T;

    /// <summary>
    /// GetComponentsInChildren by default skips components on inactive objects, so only weapons
    /// active at this point are collected; the first pass counts them to size both arrays and the
    /// second fills them in the same order.
    /// </summary>
    void Awake()
    {
        T = transform;
        int N = 0;
        foreach (WieldedWeapon Child in T.GetComponentsInChildren<WieldedWeapon>())
        {
            N++;
        }
        WeaponsArray = new Transform[N];
        WeaponScriptsArray = new WieldedWeapon[N];
        N = 0;
        foreach (WieldedWeapon Child in T.GetComponentsInChildren<WieldedWeapon>())
        {
            WeaponsArray[N] = Child.transform;
            WeaponScriptsArray[N] = Child;
            N++;
        }
    }

    void Start()
    {
        SetStartVars();

        // CPU control applies only to the Player2 hero in "vs" mode when the Vs1p preference is
        // set.
        if (PlayerPrefsX.GetBool("Vs1p") == true && tag == "Player2" && GameMaster.GM.GetGameMode() == "vs")
        {
            HeroCPUControlled = true;
        }
        if (HeroCPUControlled)
        {
            WeaponWieldedByHeroScript.StartSwinging();
        }
    }

    /// <summary>
    /// Timer, fall and facing checks stop once dead, but the gem bonus drain still runs; Die also
    /// switches the bonus off.
    /// </summary>
    void Update()
    {
        if (!IsDead)
        {
            TakeDamageCounterHandler();
            CheckForFall();
            if (HeroCPUControlled)
            {
                CheckForTargetHeroDirection();
            }
        }
        GemBonusCounterHandler();
    }

    void FixedUpdate()
    {
        //Slow down
        if (GetComponent<Rigidbody2D>().velocity.sqrMagnitude > 180F) 
        {
            GetComponent<Rigidbody2D>().AddForce(new Vector2(-GetComponent<Rigidbody2D>().velocity.x, -GetComponent<Rigidbody2D>().velocity.y).normalized * 75);
        }
    }

    /// <summary>
    /// Resets every child rigidbody to rest and upright, makes it non-kinematic, and enables all
    /// hinge and spring joints so the body simulates.
    /// </summary>
    public void StartHeroPhysics()
    {
        foreach (Rigidbody2D Child in T.GetComponentsInChildren<Rigidbody2D>())
        {
            Child.velocity = Vector2.zero;
            Child.angularVelocity = 0.0F;
            Child.transform.rotation = Quaternion.identity;
            Child.isKinematic = false;
        }
        foreach (HingeJoint2D Child in T.GetComponentsInChildren<HingeJoint2D>())
        {          
            Child.enabled = true;
        }
        foreach (SpringJoint2D Child in T.GetComponentsInChildren<SpringJoint2D>())
        {
            Child.enabled = true;
        }
    }

    void CheckForFall()
    {
        // Achievements compare HP with HPMax, so they are checked before HP is zeroed; this path
        // calls Die directly, without ragdoll mode, and because IsDead stops Update from calling
        // this method it runs once.
        if (T.position.y <= -10)
        {
            if (HP == HPMax)
            {
                Achievements.ACH.FallDownWithFullHealthUnlock();
            }
            if (HP == HPMax && GameMaster.GM.GetGameMode() == "vs")
            {
                Achievements.ACH.VSLoseARoundWithFullHealthUnlock();
            }
            HP = 0.0F;
            HPBarScript.SetHealth(HP);
            Die();
            GameMaster.GM.AddOneToPlayerDeaths();
        }
    }

    /// <summary>
    /// Any tag other than "Player" is reported as player two.
    /// </summary>
    void Die()
    {
        IsDead = true;
        CameraMovement MainCameraScript = Camera.main.GetComponent<CameraMovement>();

        if (gameObject.tag == "Player")
        {
            MainCameraScript.SetPlayerOneDead(true);
            GameMaster.GM.SetPlayerOneIsDead(true);
        }
        else
        {
            MainCameraScript.SetPlayerTwoDead(true);
            GameMaster.GM.SetPlayerTwoIsDead(true);
        }
        PlayerButtonScript.StopRotating();

        SetGemBonusActive(false);
    }

    /// <summary>
    /// The weapon multiplier is GemBonusMultiplier while active and 1 otherwise.
    /// </summary>
    void SetGemBonusActive(bool isActive)
    {
        GemBonusActive = isActive;

        if (isActive)
        {
            ManaBarScript.ActivateGemBonus();
            WeaponWieldedByHeroScript.SetGemBonusMultiplier(GemBonusMultiplier);
            WeaponWieldedByHeroScript.ActivateElectricity();
        }
        else
        {
            ManaBarScript.StopGemBonus();
            WeaponWieldedByHeroScript.SetGemBonusMultiplier(1F);
            WeaponWieldedByHeroScript.DeactivateElectricity();
        }
    }
    /// <summary>
    /// The last frame's drain can take Mana below zero; the next frame ends the bonus and passes
    /// that value to the mana bar.
    /// </summary>
    void GemBonusCounterHandler()
    {
        if (GemBonusActive)
        {    
            if (Mana > 0F)
            {
                Mana -= Time.deltaTime * GemBonusCounterSpeed;
                ManaBarScript.SetMana(Mana);
            }
            else
            {
                SetGemBonusActive(false);
                ManaBarScript.SetMana(Mana);
            }
        }
    }

    public bool GetIsDead()
    {
        return IsDead;
    }
    /// <summary>
    /// Exact equality, so any lost fraction of HP counts as not full.
    /// </summary>
    public bool GetIsInFullHealth()
    {
        if (HP == HPMax)
        {
            return true;
        }
        return false;
    }
    void SetDeadColor()
    {
        OwnSprite.color = DeadColor;
        HeadSprite.color = DeadColor;
        HeadSpriteGetHit.color = DeadColor;
        LeftBootSprite.color = DeadColor;
        RightBootSprite.color = DeadColor;
        GauntletSprite.color = DeadColor;

        // Smoke only plays when low-performance settings are off.
        if (!GameMaster.GM.GetLowPerformanceSettingsOn())
        {
            DeadSmokeParticles.enableEmission = true;
            DeadSmokeParticles.Play();
        }        
    }

    public WieldedWeapon GetWeaponWieldedByHeroScript()
    {
        return WeaponWieldedByHeroScript;
    }

    /// <summary>
    /// Negating the x scale mirrors each sprite; the hit head copies the already flipped head scale
    /// instead of negating its own, so both heads always face the same way.
    /// </summary>
    public void SwitchSpriteDirection()
    {
        OwnSprite.scale = new Vector3(-OwnSprite.scale.x, OwnSprite.scale.y, OwnSprite.scale.z);
        HeadSprite.scale = new Vector3(-HeadSprite.scale.x, HeadSprite.scale.y, HeadSprite.scale.z);
        HeadSpriteGetHit.scale = new Vector3(HeadSprite.scale.x, HeadSprite.scale.y, HeadSprite.scale.z);
        LeftBootSprite.scale = new Vector3(-LeftBootSprite.scale.x , LeftBootSprite.scale.y , LeftBootSprite.scale.z);
        RightBootSprite.scale = new Vector3(-RightBootSprite.scale.x, RightBootSprite.scale.y, RightBootSprite.scale.z);
    }

    /// <summary>
    /// Needs the "Head", "HeadGetHit", "LeftBoot" and "RightBoot" children to exist, since their
    /// lookups are used without checks.
    /// </summary>
    void SetStartVars()
    {
        ScreenFlash = Camera.main.GetComponent<FlashTexture>();
        OwnSprite = GetComponent<tk2dSprite>();
        HeadTransform = T.Find("Head");
        HeadSprite = HeadTransform.GetComponent<tk2dSprite>();
        HeadSpriteGetHit = HeadTransform.Find("HeadGetHit").GetComponent<tk2dSprite>();
        LeftBoot = T.Find("LeftBoot");
        LeftBootSprite = LeftBoot.GetComponent<tk2dSprite>();
        RightBoot = T.Find("RightBoot");
        RightBootSprite = RightBoot.GetComponent<tk2dSprite>();
        HeadSpriteGetHit.gameObject.SetActive(false);
        OriginalColor = OwnSprite.color;

        PropertiesScript = Camera.main.GetComponent<Properties>();

        HP = PropertiesScript.GetHeroHP();
        // In "2p" mode each hero starts with 60% of the configured HP, e.g. 200 becomes 120, and
        // HPMax is taken after this scaling.
        if (GameMaster.GM.GetGameMode() == "2p")
        {
            HP *= 0.60F;
        }
        HPMax = HP;
        HPBarScript.SetHealthMax(HP);
        HPBarScript.SetHealth(HP);


        Mana = 0F;
        ManaMax = PropertiesScript.GetHeroMana();
        ManaBarScript.SetManaMax(ManaMax);
        ManaBarScript.SetMana(Mana);

        // In "1p" mode the Player2 hero and both its bars are switched off; "vs" mode hides only
        // the mana bar.
        if (gameObject.tag == "Player2" && GameMaster.GM.GetGameMode() == "1p")
        {
            gameObject.SetActive(false);
            ManaBarScript.transform.parent.gameObject.SetActive(false);
            HPBarScript.transform.parent.gameObject.SetActive(false);
        }
        if (GameMaster.GM.GetGameMode() == "vs")
        {
            ManaBarScript.transform.parent.gameObject.SetActive(false);
        }

        GameMaster.GM.SetLatestCharacterToZoomToInTheEnd(gameObject);
    }

    /// <summary>
    /// Coroutine that shows the hit face, waits frame by frame until the given seconds have passed,
    /// then hides it.
    /// </summary>
    public IEnumerator YellFaceForSeconds(float seconds = 1)
    {
        float StartTime = Time.time;

        HeadSpriteGetHit.gameObject.SetActive(true);

        while (Time.time < (StartTime + seconds))
        {
            yield return null;
        }

        HeadSpriteGetHit.gameObject.SetActive(false);
    }

    public void SetHeadSpriteToGetHit(bool active)
    {
        if (active)
        {
            HeadSpriteGetHit.gameObject.SetActive(true);
        }
        else
        {
            HeadSpriteGetHit.gameObject.SetActive(false);
        }
    }
    public bool GetHeadSpriteToGetHitActive()
    {
        return HeadSpriteGetHit.gameObject.activeInHierarchy;
    }

    public void SetStartPosition(Vector3 StartPos)
    {
        T.position = StartPos;
    }

    /// <summary>
    /// Matches weapons by GameObject name, enabling the match and disabling the rest.
    /// </summary>
    public void ChooseWeapon(string WeaponName)
    {
        for (int N = 0; N < WeaponsArray.Length; N++)
        {
            if (WeaponsArray[N].name == WeaponName)
            {
                WeaponsArray[N].gameObject.SetActive(true);
                WeaponObject = WeaponsArray[N];
                WeaponWieldedByHeroScript = WeaponScriptsArray[N];
            }
            else
            {
                WeaponsArray[N].gameObject.SetActive(false);
            }
        }

        // When no name matched and no weapon was chosen before, the first collected weapon's
        // script is used.
        if (!WeaponWieldedByHeroScript)
        {
            WeaponWieldedByHeroScript = WeaponScriptsArray[0];
        }

        WeaponWieldedByHeroScript.Activate();

        GauntletObject = WeaponWieldedByHeroScript.transform.Find("Gauntlet");
        GauntletSprite = GauntletObject.GetComponent<tk2dSprite>();

        // Records the requested name in GameMaster by tag, even when the fallback weapon was used.
        if (gameObject.tag == "Player2")  GameMaster.GM.SetWeaponP2(WeaponName);
        else if (gameObject.tag == "Player") GameMaster.GM.SetWeaponP1(WeaponName);
    }

    void TakeDamageCounterHandler()
    {
        if (TakingDamage)
        {
            // After TakeDamageCounterMax seconds, 0.5 by default, colors, the head and the HP bar
            // go back to normal and the counter restarts from zero.
            if (TakeDamageCounter >= TakeDamageCounterMax)
            {
                TakingDamage = false;
                OwnSprite.color = OriginalColor;
                HeadSprite.color = OriginalColor;
                HeadSpriteGetHit.color = OriginalColor;
                HeadSpriteGetHit.gameObject.SetActive(false);
                LeftBootSprite.color = OriginalColor;
                RightBootSprite.color = OriginalColor;
                GauntletSprite.color = OriginalColor;
                HPBarScript.StopInvulnerability();
                TakeDamageCounter = 0.0F;
            }
            else
            {
                TakeDamageCounter += Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Damage is tripled in "vs" mode, e.g. 20 becomes 60.
    /// </summary>
    public void TakeDamage(float Damage, float pushPower, GameObject Inflictor, bool HeadShot = false)
    {
        if (GameMaster.GM.GetGameMode() == "vs")
        {
            Damage *= 3.0F;
        }

        if (!TakingDamage)
        {
            TakingDamage = true;
            OwnSprite.color = TakingDamageColor;
            HeadSprite.color = TakingDamageColor;
            HeadSpriteGetHit.color = TakingDamageColor;
            HeadSpriteGetHit.gameObject.SetActive(true);
            LeftBootSprite.color = TakingDamageColor;
            RightBootSprite.color = TakingDamageColor;
            GauntletSprite.color = TakingDamageColor;

            // Knockback pushes away from the inflictor at full pushPower in "vs" mode and at half
            // otherwise, e.g. 400 becomes 200.
            Vector3 Direction = T.position - Inflictor.transform.position;
            Direction.Normalize();
            Vector2 Force = new Vector2(Direction.x, Direction.y);
            if (GameMaster.GM.GetGameMode() == "vs")
            {
                GetComponent<Rigidbody2D>().AddForce(Force * pushPower);
            }
            else
            {
                GetComponent<Rigidbody2D>().AddForce(Force * pushPower * 0.5F);
            }
            // Camera shake is 1 plus Damage/1000, plus 1 for a boss inflictor and 2 when the hit
            // is lethal: a lethal boss hit of 60 gives 1 + 0.06 + 1 + 2 = 4.06.
            float ExtraShake = Damage/1000;

            if (Inflictor.GetComponentInParent<Enemy>() && Inflictor.GetComponentInParent<Enemy>().GetIsBoss())
            {
                ExtraShake += 1.0F;
            }

            // With one-shot head kills on, HP is zeroed before Damage is subtracted, so it ends
            // below zero and the check below always triggers.
            if (HeadShot && GameMaster.GM.GetGameMode() == "vs" && GameMaster.GM.GetOneHeadShotKillsActive())
            {
                HP = 0F;
            }

            HP -= Damage;
            HPBarScript.SetHealth(HP);
            HPBarScript.StartInvulnerability();
            HPBarScript.transform.parent.gameObject.GetComponent<ScaleUpEffect>().StartScaleEffect();
            
            // Zero or negative HP counts as death; ragdoll mode calls Die and counts the death.
            if (HP <= 0)
            {
                ExtraShake += 2F;
                EnterRagdollMode();

                if (GameMaster.GM.GetGameMode() == "vs")
                {
                    StarFlow.SF.StartStarFlowVS(T.position, 500, tag);
                }
            }
            GameMaster.GM.ShakeFXOnHit(1.0F + ExtraShake);

            StartCoroutine(GameMaster.GM.LowerVolumeForAMoment(0.5F, 0.65F));
            StartCoroutine(ScreenFlash.Flash(0.1F));
            
        }
    }

    /// <summary>
    /// Healing is capped at HPMax, e.g. 90 plus 30 with a maximum of 100 gives 100.
    /// </summary>
    public void AddHealth(float Value)
    {
        if (HP + Value >= HPMax)
        {
            HP = HPMax;
        }
        else
        {
            HP += Value;
        }
        HPBarScript.SetHealth(HP);
        HPBarScript.transform.parent.gameObject.GetComponent<ScaleUpEffect>().StartScaleEffect();
    }
    public void AddMana(float Value)
    {
        // Reaching ManaMax caps mana and starts the gem bonus once; adding mana while it runs only
        // refills the bar.
        if (Mana + Value >= ManaMax)
        {
            Mana = ManaMax;
            if (!GemBonusActive)
            {
                SetGemBonusActive(true);
            }
        }
        else
        {
            Mana += Value;
        }
        ManaBarScript.SetMana(Mana);
        ManaBarScript.transform.parent.gameObject.GetComponent<ScaleUpEffect>().StartScaleEffect();
    }

    /// <summary>
    /// Marks this hero as the final zoom target, lets the body rotate, ends the weapon, gives every
    /// listed collider the ragdoll material, counts a death and grays the sprites.
    /// </summary>
    void EnterRagdollMode()
    {
        GameMaster.GM.SetLatestCharacterToZoomToInTheEnd(gameObject);
        GetComponent<Rigidbody2D>().fixedAngle = false ;
        Die();
        WeaponWieldedByHeroScript.Deactivate();

        for (int N = 0; N < CharacterColliders.Length; N++)
        {
            CharacterColliders[N].enabled = false;
            CharacterColliders[N].sharedMaterial = PhysicsMaterialInRagDoll;
            CharacterColliders[N].enabled = true;
        }

        PlayerButtonScript.StopRotating();

        StartCoroutine(ScreenFlash.Flash(0.2F));

        GameMaster.GM.AddOneToPlayerDeaths();

        SetDeadColor();
    }
    public bool GetTakingDamage()
    {
        return TakingDamage;
    }

    /// <summary>
    /// Keeps the swing direction matched to the target's side: with the target at or left of this
    /// hero the multiplier must be positive, otherwise non-positive. For example, a target at x 3,
    /// this hero at x 5 and a multiplier of -1 flip both swing and sprites.
    /// </summary>
    void CheckForTargetHeroDirection()
    {
        if (TargetHero.transform.position.x <= T.position.x && WeaponWieldedByHeroScript.GetAngVelDirectionMultiplier() <= 0)
        {
            WeaponWieldedByHeroScript.ChangeSwingDirection();
            SwitchSpriteDirection();
        }
        else if (TargetHero.transform.position.x > T.position.x && WeaponWieldedByHeroScript.GetAngVelDirectionMultiplier() > 0)
        {
            WeaponWieldedByHeroScript.ChangeSwingDirection();
            SwitchSpriteDirection();
        }
    }
}
