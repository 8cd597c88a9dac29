/*
 * A pickup that pops upward when enabled, briefly cannot be collected, and then gives health or
 * mana to a living hero who collects it. When collected, or when it falls to y = -10 or below, it
 * returns itself to its launcher. Start reads the item's kind and amount from the game object's
 * name, using values from a Properties component on the main camera. The parent must carry
 * LevelObjectLauncher and CollectablesSound. Deactivate reparents the item to that launcher and
 * passes back IndexInArray, so the launcher must call SetIndexInArray first.
 */
using UnityEngine;
using System.Collections;

public class Collectable : MonoBehaviour {

    private Properties PropertiesScript;

    private float ContainedValue;

    private bool IncreasesHealth, IncreasesMana, IncreasesGold;

    private LevelObjectLauncher LauncherParent;

    private int IndexInArray;

    private CollectablesSound CollectablesSoundScript;

	private void Start () {
        SetStartVars();
    }

    private void Update () {
        CheckForFall();
    }

    private void OnEnable () {

        // The launch direction is (x, 0.5..1) scaled by a strength of 50..150. For example, x =
        // 0.3, y = 0.8 and strength 100 give a force of (30, 80).
        float x = UnityEngine.Random.Range(-0.6f,0.6f);
        float strength = UnityEngine.Random.Range(50f,150f);

        GetComponent<Rigidbody2D>().fixedAngle = true;
        GetComponent<Rigidbody2D>().AddForce(new Vector2 (x,UnityEngine.Random.Range(0.5f,1f) )*strength );

        // Only trigger colliders are switched off for 0.125 s, so solid colliders still collide
        // during that time.
        StartCoroutine(NotCollectableFor(0.125f));

    }

    /// <summary>
    /// The wait polls scaled Time.time rather than real time, so a timeScale of 0 holds the
    /// triggers off until time runs again.
    /// </summary>
    public IEnumerator NotCollectableFor (float timeSeconds) {
        float StartTime = Time.time;

        foreach (Collider2D col in GetComponent<Rigidbody2D>().GetComponents<Collider2D>()) {
            if (col.isTrigger) {
                col.enabled = false;
            }
        }

        while (Time.time < StartTime + timeSeconds) {
            yield return null;
        }
        foreach (Collider2D col in GetComponent<Rigidbody2D>().GetComponents<Collider2D>()) {
            if (col.isTrigger) {
                col.enabled = true;
            }
        }
    }

    /// <summary>
    /// Name checks go in the order Heart, then Gem, then Gold. Gold uses the gold values and every
    /// other kind uses the collectable values. For example, "HeartBig" increases health by
    /// GetCollectableBigValue(). A name with neither "Small" nor "Big" leaves ContainedValue at 0.
    /// </summary>
    private void SetStartVars () {

        PropertiesScript = Camera.main.GetComponent<Properties>();

        string objectName = name;

        if (objectName.Contains("Heart")) {
            IncreasesHealth = true;
        } else if (objectName.Contains("Gem")) {
            IncreasesMana = true;
        } else if (objectName.Contains("Gold")) {
            IncreasesGold = true;
            if (objectName.Contains("Small")) {
                ContainedValue = PropertiesScript.GetGoldSmallValue();
            } else if (objectName.Contains("Big")) {
                ContainedValue = PropertiesScript.GetGoldBigValue();
            }
        }

        if (!IncreasesGold && objectName.Contains("Small")) {
            ContainedValue = PropertiesScript.GetCollectableSmallValue();
        } else if (!IncreasesGold && objectName.Contains("Big")) {
            ContainedValue = PropertiesScript.GetCollectableBigValue();
        }

        // Both parent components are looked up once here. Deactivate later reparents the item back
        // to the cached launcher.
        LauncherParent = transform.parent.GetComponent<LevelObjectLauncher>();
        CollectablesSoundScript = transform.parent.GetComponent<CollectablesSound>();

    }

    public void SetIndexInArray (int Index) {
        IndexInArray = Index;
    }

    /// <summary>
    /// Only a collider tagged Player or Player2 whose hero is not dead takes the item. Otherwise
    /// the item stays in play.
    /// </summary>
    public void GetCollected (Collider2D collector) {
        
        if (collector.tag == "Player" || collector.tag == "Player2") {
            Hero HeroScript = collector.GetComponent<Hero>();
            if (!HeroScript.GetIsDead()) {
                if (IncreasesHealth) {
                    HeroScript.AddHealth (ContainedValue);
                    CollectablesSoundScript.PlayHeartSound();

                    if (collector.tag == "Player") {
                        // The flow count rounds up, so a value of 2.3 sends 3 stars. The last
                        // argument is 1 for Player and 2 for Player2.
                        StarFlow.SF.StartHealthFlowToHPBar (transform.position, Mathf.CeilToInt(ContainedValue), 1);
                    } else {
                        StarFlow.SF.StartHealthFlowToHPBar (transform.position, Mathf.CeilToInt(ContainedValue), 2);
                    }

                }
                if (IncreasesMana) {
                    HeroScript.AddMana (ContainedValue);
                    CollectablesSoundScript.PlayGemSound();

                    if (collector.tag == "Player") {
                        StarFlow.SF.StartManaFlowToManaBar (transform.position, Mathf.CeilToInt(ContainedValue), 1);
                    } else {
                        StarFlow.SF.StartManaFlowToManaBar (transform.position, Mathf.CeilToInt(ContainedValue), 2);
                    }

                    
                }
                Deactivate();
            }
        }
    }

    private void CheckForFall () {
        if (transform.position.y <= -10f) {
            Deactivate();
        }
    }

    private void Deactivate () {
        // This resets isKinematic and re-enables every collider, triggers included, before the
        // launcher takes the object back.
        GetComponent<Rigidbody2D>().isKinematic = false;
        foreach (Collider2D col in GetComponent<Rigidbody2D>().GetComponents<Collider2D>()) {
            col.enabled = true;
        }
        transform.parent = LauncherParent.transform;
        LauncherParent.DeactivateProjectile (gameObject, IndexInArray);
    }

}
