/*
 * Gives level objects such as boxes, barrels, chests, falling skulls and a ball their hit points,
 * a short damage cooldown with a red tint, and destruction handling. Start reads HP from
 * Properties by object name. TakeDamage applies push force and damage while no cooldown runs, and
 * Update ends the cooldown after 0.15 s and removes objects that fall too low. BeDestroyed
 * restores HP. When a hero weapon broke a non-skull object, it counts the container and may launch
 * collectables through the CollectablesParent launcher. It then returns the object to its parent
 * launcher, using the index given by SetIndexInArray.
 */
using UnityEngine;

public class Breakable : MonoBehaviour {


    /// <summary>
    /// Properties component on the main camera; it is read only in SetStartVars for the starting
    /// HP.
    /// </summary>
    private Properties PropertiesScript;

    private tk2dSprite OwnSprite;

    /// <summary>
    /// Launcher on the parent transform; BeDestroyed asks it to deactivate this object.
    /// </summary>
    private LevelObjectLauncher LauncherParent;

    /// <summary>
    /// Scene object named CollectablesParent; its launcher spawns the gems, hearts and gold that
    /// drop on destruction.
    /// </summary>
    private GameObject CollectablesLauncherObject;
    private LevelObjectLauncher CollectablesLauncher;

    /// <summary>
    /// Counts up only while TakingDamage is set; once it reaches TakeDamageCounterMax (0.15 s), the
    /// flag clears, the tint resets and the counter returns to 0.
    /// </summary>
    private float TakeDamageCounter;
    private float TakeDamageCounterMax = 0.15f;
    private Color TakingDamageColor = new Color(255, 0, 0, 255);
    private bool TakingDamage;

    /// <summary>
    /// Position of this object in its launcher's array, passed back when the object is deactivated.
    /// </summary>
    private int IndexInArray;

    private float HP;
    /// <summary>
    /// Starting HP, copied back into HP on destruction so the object has full HP the next time it
    /// is activated.
    /// </summary>
    private float HPMax;

    private ActivateTheRightLevel ActivateTheRightLevelScript;

    // Use this for initialization
    void Start () {
        SetStartVars();
	}

    // Update is called once per frame
    void Update () {
        // The cooldown is advanced before the fall check in each frame.
        TakeDamageCounterHandler();

        CheckForFall();
    }

    // sets start variables
    private void SetStartVars()
    {
        PropertiesScript = Camera.main.GetComponent<Properties>();
        OwnSprite = GetComponent<tk2dSprite>();
        // Names must match exactly. Any other name, such as "Ball", leaves HP at its default of 0.
        if (this.gameObject.name == "Box")
        {
            HP = PropertiesScript.GetBoxHP();
        }
        else if (this.gameObject.name == "Barrel")
        {
            HP = PropertiesScript.GetBarrelHP();
        }
        else if (this.gameObject.name == "Chest")
        {
            HP = PropertiesScript.GetChestHP();
        }
        else if (this.gameObject.name == "Skull")
        {
            HP = PropertiesScript.GetFallingSkullHP();
        }
        HPMax = HP;

        LauncherParent = this.transform.parent.GetComponent<LevelObjectLauncher>();

        // GameObject.Find returns null when no object has that name, so Start fails on the next
        // line without a CollectablesParent in the scene.
        CollectablesLauncherObject = GameObject.Find("CollectablesParent");
        CollectablesLauncher = CollectablesLauncherObject.GetComponent<LevelObjectLauncher>();

        ActivateTheRightLevelScript = GameObject.Find("LevelSpecificObjects").GetComponent<ActivateTheRightLevel>();
    }

    // function that returns true if breakable is currently taking knockback
    public bool GetTakingDamage()
    {
        return TakingDamage;
    }

    // to check for objects who fall (when animation is over or they fall off the map)
    private void CheckForFall()
    {
        // A ball below y = -2 logs green at x of 3 or more, purple at x of -3 or less, and nothing
        // in between. In every case it is removed, with itself passed as the destroyer.
        if(this.gameObject.name == "Ball")
        {
            // check for ball falling under the map and destroy it once it does
            if (this.transform.position.y <= -2f)
            {
                if (this.transform.position.x >= 3 )
                {
                    Debug.Log("GREEN SCORES!");
                }
                else if (this.transform.position.x <= -3 )
                {
                    Debug.Log("PURPLE SCORES!");
                }
                BeDestroyed(this.gameObject);
            }
        }

        // and just to be safe, the falling objects having the lowest Y (skulls basically) get destroyed even if we forgot to implement them
        if (this.transform.position.y <= -10)
            BeDestroyed(this.gameObject);
    }

    // called at when prefabs are activated to set the current index in array
    public void SetIndexInArray(int Index)
    {
        IndexInArray = Index;
    }

    // handles the counter that remembers how much time since last attack
    private void TakeDamageCounterHandler()
    {
        if (TakingDamage)
        {
            // The check comes before the increment. At 60 fps (about 0.0167 s per frame) the flag
            // clears after roughly nine or ten frames.
            if (TakeDamageCounter >= TakeDamageCounterMax)
            {
                TakingDamage = false;
                // Tinting is skipped when the object has no tk2dSprite.
                if (OwnSprite)
                {
                    OwnSprite.color = new Color(255, 255, 255, 255);
                }
                TakeDamageCounter = 0;
            }
            else
            {
                TakeDamageCounter += Time.deltaTime;
            }
        }
    }

    // called when the breakable takes damage
    public void TakeDamage(float Damage ,float PushPower, GameObject inflictor)
    {

        // on basketball, the ball only registers the hit and takes no damage
        if (TakingDamage == false && this.gameObject.name == "Ball")
        {
            // A ball only starts the cooldown and never loses HP, so it leaves play only through
            // CheckForFall. Hits on a ball during its cooldown go to the else branch, where the
            // TakingDamage check rejects them.
            TakingDamage = true;
        }
        else
        {

            // skull ignores damage from enemy weapons
            if (this.gameObject.name == "Skull" && inflictor.layer == LayerMask.NameToLayer("EnemyWeapon"))
            {
                // do nothing -> skull does not care about damage dealt
            }

            else if(TakingDamage == false && !(this.gameObject.name == "Skull" && inflictor.layer == LayerMask.NameToLayer("EnemyWeapon")))
            {
                // The cooldown is set before any effect, so further hits within 0.15 s are
                // ignored.
                TakingDamage = true;
                OwnSprite.color = TakingDamageColor;

                // The push points from the inflictor to this object and is scaled by PushPower, so
                // a PushPower of 0 means no push. Example: inflictor at (0,0), object at (3,4),
                // PushPower 10 gives direction (0.6,0.8) and force (6,8).
                Vector3 distance = (this.transform.position - inflictor.transform.position).normalized;
                Vector2 force = new Vector2(distance.x, distance.y);
                this.GetComponent<Rigidbody2D>().AddForce(force * PushPower);

                // Example: with HP 2 and Damage 1.5, the first hit leaves 0.5. A second hit after
                // the cooldown takes HP to -1 and destroys the object.
                HP -= Damage;

                if (HP <= 0f)
                {
                    // A skull broken while the mission has not failed adds skull score at its
                    // position and bumps the level's skull counter. After a fail it is still
                    // destroyed, but neither is added.
                    if(this.gameObject.name == "Skull" && (GameMaster.GM.GetMissionFailed() == false)) // that is just me making sure that nothing wrong resulted from a fail
                    {
                        ScoreUI.SUI.AddScore(Properties.PR.GetSkullScore(), this.transform.position, true);
                        ActivateTheRightLevelScript.AddToSkullCounter();                        
                    }
                    else if(this.gameObject.name != "Skull" && GameMaster.GM.GetMissionType() == 3)
                    {
                        // In mission type 3, breaking a non-skull object records the inflictor's
                        // parent as the character for the end-of-level zoom, so the inflictor must
                        // have a parent transform.
                        GameMaster.GM.SetLatestCharacterToZoomToInTheEnd(inflictor.transform.parent.gameObject);
                    }

                    // The inflictor is passed on so BeDestroyed can check whether a hero weapon
                    // layer broke the object.
                    BeDestroyed(inflictor);
                }
            }

        }
    }

    // gets called when HP is set to 0 -> prefab gets deactivated by the launcher parent script (and will spawn gold when destroyed by hero's weapon)
    private void BeDestroyed(GameObject Destroyer)
    {
        // HP is restored first, on every path, including falls.
        HP = HPMax;
        // Only the two hero weapon layers count the container or drop collectables. Enemy weapons,
        // falls and the ball just deactivate the object.
        if (Destroyer.layer == LayerMask.NameToLayer("HeroWeapon") || Destroyer.layer == LayerMask.NameToLayer("Hero2Weapon"))
        {
            if (this.gameObject.name != "Skull")
            {
                GameMaster.GM.AddDestroyedContainer();

                // The roll range picks the odds. A chest rolls 0 to 4, so it gets three-item drops
                // three times in four. A barrel rolls 1 to 6 and always drops something. A box
                // rolls 2 to 7, and rolls of 6 or more drop nothing, about one time in five.
                float ChanceOfItemsDropping = 0f;

                if (this.gameObject.name == "Chest")
                {
                    ChanceOfItemsDropping = Random.Range(0f, 4f);
                }
                else if (this.gameObject.name == "Barrel")
                {
                    ChanceOfItemsDropping = Random.Range(1f, 6f);
                }
                else if (this.gameObject.name == "Box")
                {
                    ChanceOfItemsDropping = Random.Range(2f, 7f);
                }

                // Tiers by roll: below 1 gives three big items, 1 to 2 three items with one small,
                // 2 to 3 three items with two small, 3 to 4 two items, 4 to 5 two small items, 5
                // to 6 one small item.
                if (ChanceOfItemsDropping < 1f)
                {
                    CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GemBig", 1);
                    CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "HeartBig", 1);
                    CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GoldBig", 1);
                }
                else if (ChanceOfItemsDropping < 2f)
                {
                    // Each tier is split into equal sub-ranges that pick the item mix. Example: a
                    // roll of 1.5 falls between 1.33 and 1.67 and drops HeartBig, GemSmall and
                    // GoldBig.
                    if (ChanceOfItemsDropping < 1.33f)
                    {
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GemBig", 1);
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "HeartBig", 1);
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GoldSmall", 1);
                    }
                    else if (ChanceOfItemsDropping < 1.67f)
                    {
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "HeartBig", 1);
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GemSmall", 1);
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GoldBig", 1);
                    }
                    else
                    {
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GoldBig", 1);
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GemBig", 1);
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "HeartSmall", 1);
                    }
                }
                else if (ChanceOfItemsDropping < 3f)
                {
                    if (ChanceOfItemsDropping < 2.33f)
                    {
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GemBig", 1);
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "HeartSmall", 1);
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GoldSmall", 1);
                    }
                    else if (ChanceOfItemsDropping < 2.67f)
                    {
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "HeartBig", 1);
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GemSmall", 1);
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GoldSmall", 1);
                    }
                    else
                    {
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GoldBig", 1);
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GemSmall", 1);
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "HeartSmall", 1);
                    }
                }
                else if (ChanceOfItemsDropping < 4f)
                {
                    // This tier is split into sixths. Example: a barrel roll of 3.4 is at least
                    // 3.33 and below 3.5, so it drops HeartBig and GoldSmall.
                    if (ChanceOfItemsDropping < 3.17f)
                    {
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GemBig", 1);
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GoldSmall", 1);
                    }
                    else if (ChanceOfItemsDropping < 3.33f)
                    {
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GemBig", 1);
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "HeartSmall", 1);
                    }
                    else if (ChanceOfItemsDropping < 3.5f)
                    {
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "HeartBig", 1);
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GoldSmall", 1);
                    }
                    else if (ChanceOfItemsDropping < 3.67f)
                    {
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "HeartBig", 1);
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GemSmall", 1);
                    }
                    else if (ChanceOfItemsDropping < 3.83f)
                    {
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GoldBig", 1);
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "HeartSmall", 1);
                    }
                    else
                    {
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GoldBig", 1);
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GemSmall", 1);
                    }
                }
                else if (ChanceOfItemsDropping < 5f)
                {
                    if (ChanceOfItemsDropping < 4.33f)
                    {
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "HeartSmall", 1);
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GoldSmall", 1);
                    }
                    else if (ChanceOfItemsDropping < 4.67f)
                    {
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "HeartSmall", 1);
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GemSmall", 1);
                    }
                    else
                    {
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GemSmall", 1);
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GoldSmall", 1);
                    }
                }
                else if (ChanceOfItemsDropping < 6f)
                {
                    // Thirds again, each dropping a single small heart, gem or gold.
                    if (ChanceOfItemsDropping < 5.33f)
                    {
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "HeartSmall", 1);
                    }
                    else if (ChanceOfItemsDropping < 5.67f)
                    {
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GemSmall", 1);
                    }
                    else
                    {
                        CollectablesLauncher.LaunchNextProjectile(this.transform.position, false, "GoldSmall", 1);
                    }
                }
            }
        }

        // Runs on every path, so the launcher deactivates the object at its stored index whatever
        // broke it.
        LauncherParent.DeactivateProjectile(this.gameObject, IndexInArray);
    }

}
