using UnityEngine;

public class ArrowHead : MonoBehaviour {

    private float ArrowDamage;

    // Use this for initialization
    void Start () {
        // Damage is read once at Start, so later changes in Properties do not affect an arrow
        // already in flight.
        ArrowDamage = Properties.PR.GetArrowDamage();
    }
	
    void OnCollisionEnter2D(Collision2D Other)
    {
        if (Other.collider.gameObject.layer == LayerMask.NameToLayer("Ground"))
        {
        }

        // if you hit something you should do stuff (such as deal damage and get destroyed)
        if (Other.collider.tag == "Breakable" || Other.collider.tag == "Enemy" || Other.collider.tag == "Player" || Other.collider.tag == "Player2" || Other.collider.tag == "Head" || Other.collider.tag == "Boot")
        {
            if (Other.collider.tag == "Breakable")
            {
                Breakable BreakableScript = Other.gameObject.GetComponent<Breakable>();
                // Skulls are never hurt by arrows. Objects still in their damage window are
                // skipped so one arrow cannot stack hits.
                if(BreakableScript.GetTakingDamage() == false && BreakableScript.name != "Skull")
                {
                    BreakableScript.TakeDamage(ArrowDamage, 0f, this.gameObject);
                }
            }
            else if (Other.collider.tag == "Enemy")
            {
                Enemy EnemyScript = Other.gameObject.GetComponent<Enemy>();
                if (EnemyScript.GetTakingDamage() == false)
                {
                    EnemyScript.TakeDamage(ArrowDamage, 0f, this.gameObject, false, true); // do it with knockback == "false" and ignoreArmor == "true"
                }
            }
            else if (Other.collider.tag == "Player" || Other.collider.tag == "Player2")
            {
                Hero HeroScript = Other.gameObject.GetComponent<Hero>();
                if (HeroScript.GetTakingDamage() == false)
                {
                    HeroScript.TakeDamage(ArrowDamage, 0f, this.gameObject, false); // do it with knockback == "false" for now
                }
            }
            else if (Other.collider.tag == "Head" || Other.collider.tag == "Boot")
            {
                // Head and Boot colliders sit on a child of the character, so the damage script is
                // looked up on the parent.
                if (Other.collider.transform.parent.tag == "Player" || Other.collider.transform.parent.tag == "Player2")
                {
                    Hero HeroScript = Other.transform.parent.GetComponent<Hero>();
                    if (HeroScript.GetTakingDamage() == false)
                    {
                        HeroScript.TakeDamage(ArrowDamage, 0f, this.gameObject, false); // do it with knockback == "false" for now
                    }
                }
                else if (Other.collider.transform.parent.tag == "Enemy")
                {
                    Enemy EnemyScript = Other.transform.parent.GetComponent<Enemy>();
                    if (EnemyScript.GetTakingDamage() == false)
                    {
                        EnemyScript.TakeDamage(ArrowDamage, 0f, this.gameObject, false, true); // do it with knockback == "false" and ignoreArmor == "true"
                    }
                }
            }
        }

        // and finaly the arrow itself gets destroyed!
        this.transform.parent.GetComponent<Arrow>().DestroyArrow();
    }

}
