/*
 * Lets skulls react only to enemies. Awake caches the Enemy script of every child of the launcher
 * object and limits the SkullTrigger layer to colliding with the Enemy layer. While a living enemy
 * is inside the trigger, its wielded weapon gets the skull power; leaving the trigger or disabling
 * the skull removes it.
 */
using UnityEngine;

public class Skull : MonoBehaviour
{
    public GameObject EnemiesLauncherObject;
    Enemy[] EnemyScripts;

	// Use this for initialization
	void Awake ()
    {
        EnemyScripts = new Enemy[EnemiesLauncherObject.transform.childCount];

        int i = 0;
        foreach (Transform child in EnemiesLauncherObject.transform)
        {
            EnemyScripts[i] = child.gameObject.GetComponent<Enemy>();
            i++;
        }

        //ignore collision between skulls and everything but enemies
	    for(int CurrentLayer = 0; CurrentLayer <= 31; CurrentLayer++)
        {
            // Turns off SkullTrigger collisions with all 32 layers, including Enemy, so the
            // re-enable below must come after this loop.
            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("SkullTrigger"), CurrentLayer, true);
        }

        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("SkullTrigger"), LayerMask.NameToLayer("Enemy"), false);
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Enemy" && !other.GetComponent<Enemy>().GetIsDead())
        {
            other.GetComponent<Enemy>().GetWeaponWieldedByEnemyScript().ActivateSkullPower();
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Enemy")
        {
            other.GetComponent<Enemy>().GetWeaponWieldedByEnemyScript().DeactivateSkullPower();
        }
    }

    void OnDisable()
    {
        foreach (Enemy CurrentEnemyScript in EnemyScripts)
        {
            // Children without an Enemy component leave null entries in the cached array, so those
            // are skipped.
            if(CurrentEnemyScript != null)
                CurrentEnemyScript.GetWeaponWieldedByEnemyScript().DeactivateSkullPower();
        }        
    }
}
