/*
 * Runs a pink knight enemy that stays active only in mission type 2 outside "vs" mode, and reads
 * its starting HP from the Properties component on the main camera. TakeDamage lowers HP, tints
 * every body sprite red and opens a half-second window, timed in Update, during which further hits
 * are ignored and the HP bar shows invulnerability. When HP reaches zero the knight switches to
 * ragdoll physics, detaches from its parent's body, turns a dark bluish colour and emits smoke,
 * and the GameMaster is told it died. StartPhysics, a public entry point, makes the whole body
 * hierarchy dynamic.
 */
using UnityEngine;

public class PinkKnight : MonoBehaviour
{
    //----OBJECTS----------
    private Properties PropertiesScript;
    /// <summary>
    /// Colliders that are given the ragdoll physics material on death.
    /// </summary>
    public Collider2D[] CharacterColliders;
    public PhysicsMaterial2D OriginalPhysicsMaterial;
    public PhysicsMaterial2D PhysicsMaterialInRagDoll;
    //---------------

    //----VARS--------------
    private float HP;
    private float HPMax;
    public tk2dSprite OwnSprite;
    public tk2dSprite HeadSprite;
    public tk2dSprite LeftBootSprite;
    public tk2dSprite RightBootSprite;
    public tk2dSprite GauntletSprite;
    private bool TakingDamage = false;
    /// <summary>
    /// Seconds elapsed in the current damage window; it is reset to 0 when it reaches
    /// TakeDamageCounterMax.
    /// </summary>
    private float TakeDamageCounter = 0;
    private bool IsDead = false;
    //-----------------------

    //------COLORS -----------
    private Color OriginalColor = new Color(1, 1, 1);
    private Color TakingDamageColor = new Color(1f, 0.3f, 0.3f);
    private Color DeadColor = new Color(0.2f, 0.2f, 0.5f, 1f);
    //--------------------------

    //------INITIALIZATION CONSTS--
    private float TakeDamageCounterMax = 0.5f;
    //---------------------------

    //----OBJECTS----------
    public HPBar HPBarScript;
    public ParticleSystem DeadSmokeParticles;
    //---------------------------

    private void Start()
    {
        // Hides the HP bar's parent and deactivates the knight unless the mission type is 2 and
        // the mode is not "vs".
        if (GameMaster.GM.GetMissionType() != 2 || GameMaster.GM.GetGameMode() == "vs")
        {
            HPBarScript.transform.parent.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }


        PropertiesScript = Camera.main.GetComponent<Properties>();
        HP = PropertiesScript.GetPinkKnightHP();
        HPMax = HP;
        HPBarScript.SetHealthMax(HP);
        HPBarScript.SetHealth(HP);
        // Pins the knight to its parent's Rigidbody2D with a hinge; EnterRagdollMode destroys this
        // hinge so the body can fall free.
        GetComponent<HingeJoint2D>().connectedBody = transform.parent.GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    private void Update()
    {
        // Once the knight is dead, the window is no longer timed, so TakingDamage stays true and
        // later TakeDamage calls do nothing.
        if (TakingDamage && !IsDead)
        {
            TakeDamageCounterHandler();
        }
    }

    public void StartPhysics()
    {
        // GetComponentsInChildren includes this object's own components, so the knight's own body
        // and hinge are switched on as well.
        foreach (Rigidbody2D Rigidbody in transform.GetComponentsInChildren<Rigidbody2D>())
        {
            Rigidbody.isKinematic = false;
        }
        foreach (HingeJoint2D HingeJoint in transform.GetComponentsInChildren<HingeJoint2D>())
        {
            HingeJoint.enabled = true;
        }
        foreach (SpringJoint2D SpringJoint in transform.GetComponentsInChildren<SpringJoint2D>())
        {
            SpringJoint.enabled = true;
        }
    }

    public bool GetTakingDamage()
    {
        return TakingDamage;
    }

    private void TakeDamageCounterHandler()
    {
        if (TakingDamage)
        {
            // Because deltaTime is summed each frame, the window closes on the first frame the
            // total reaches 0.5 s, which is about 30 frames at 60 fps.
            if (TakeDamageCounter >= TakeDamageCounterMax)
            {
                TakingDamage = false;
                OwnSprite.color = OriginalColor;
                HeadSprite.color = OriginalColor;
                LeftBootSprite.color = OriginalColor;
                RightBootSprite.color = OriginalColor;
				GauntletSprite.color = OriginalColor;
                HPBarScript.StopInvulnerability();
                TakeDamageCounter = 0;
            }
            else
            {
                TakeDamageCounter += Time.deltaTime;
            }
        }
    }

    public void TakeDamage(float Damage, float PushPower, GameObject Inflictor, bool HeadShot = false)
    {
        if (!TakingDamage)
        {
            TakingDamage = true;
            OwnSprite.color = TakingDamageColor;		
            HeadSprite.color = TakingDamageColor;
            LeftBootSprite.color = TakingDamageColor;
            RightBootSprite.color = TakingDamageColor;
			GauntletSprite.color = TakingDamageColor;
			
            // Screen shake grows with damage: 500 damage gives a shake strength of 1 + 0.5 = 1.5.
            float DamageShake = Damage / 1000;
            GameMaster.GM.ShakeFXOnHit(1f + DamageShake);

            // HP is not clamped, so 300 HP minus 500 damage leaves -200, and that value goes to
            // the HP bar as is.
            HP -= Damage;
            HPBarScript.SetHealth(HP);
            HPBarScript.StartInvulnerability();
            HPBarScript.transform.parent.gameObject.GetComponent<ScaleUpEffect>().StartScaleEffect();
            if (HP <= 0)
            {
                EnterRagdollMode();
                GameMaster.GM.SetPinkKnightIsDead(true);
            }

            StartCoroutine(GameMaster.GM.LowerVolumeForAMoment(0.3f, 0.65f));
        }
    }

    private void EnterRagdollMode()
    {
        // Lets the body rotate freely, which fixedAngle prevented while the knight was alive.
        GetComponent<Rigidbody2D>().fixedAngle = false;
        for (int i = 0; i < CharacterColliders.Length; i++)
        {
            CharacterColliders[i].enabled = false;
            CharacterColliders[i].sharedMaterial = PhysicsMaterialInRagDoll;
            CharacterColliders[i].enabled = true;
        }
        // Removing the hinge set up in Start frees the knight from its parent's body.
        Destroy(GetComponent<HingeJoint2D>());
        IsDead = true;
        SetDeadColor();
    }

    private void SetDeadColor()
    {
        OwnSprite.color = DeadColor;
        HeadSprite.color = DeadColor;
        LeftBootSprite.color = DeadColor;
        RightBootSprite.color = DeadColor;
		GauntletSprite.color = DeadColor;
        // Emission is switched on before Play so the smoke is emitted even if emission was off on
        // the particle system.
        DeadSmokeParticles.enableEmission = true;
        DeadSmokeParticles.Play();
    }
}
