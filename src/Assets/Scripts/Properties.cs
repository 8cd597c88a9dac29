/*
 * Holds the fixed balancing values behind the singleton PR. Hit points, damage, pickup values and
 * score are returned as they are. SetWeaponProperties combines a weapon's base values with the
 * difficulty, the wielder and the wielder's size, and writes the results into a WieldedWeapon.
 */
using UnityEngine;

public class Properties : MonoBehaviour
{
    //THE BALANCING NUMBERS OF THE GAME. On the main camera.

    public static Properties PR;

    private float HeroHP = 500f;
    private float HeroMana = 100f;
    private float SkeletonHP = 100f;
    private float PinkKnightHP = 400f;

    private float BoxHP = 30f;
    private float BarrelHP = 50f;
    private float ChestHP = 80f;
    private float FallingSkullHP = 40f;

    private float ArrowDamage = 40f;
    private float FireBallDamage = 60f;

    private float CollectableBigValue = 50f;
    private float CollectableSmallValue = 20f;
    private float GoldBigValue = 100f;
    private float GoldSmallValue = 25f;

    private int SkullScore = 250;

    //Weapons in the order Scimitar, BroadSword, Axe, TwinBlade
    private string[] WeaponNames = new string[] { "Scimitar", "BroadSword", "Axe", "TwinBlade" };
    /// <summary>
    /// Each array holds one value per entry of WeaponNames, at the same position.
    /// </summary>
    private float[] WeaponAngularVelocityMax = new float[] { 900f, 750f, 600f, 1000f };
    private float[] WeaponRotationForce = new float[] { 300f, 350f, 420f, 320f };
    private float[] WeaponPushForce = new float[] { 6f, 8f, 12f, 5f };
    private float[] WeaponDamageMultiplier = new float[] { 1.0f, 1.3f, 1.6f, 0.9f };

    //Weapons in the hands of the undead swing slower than the heroes' own
    private float EnemyWielderMultiplier = 0.8f;

    void Awake()
    {
        // A second instance removes only this component and leaves PR on the first one.
        if (PR != null)
            Destroy(this);
        else
            PR = this;
    }

    public float GetHeroHP() { return HeroHP; }
    public float GetHeroMana() { return HeroMana; }
    public float GetSkeletonHP() { return SkeletonHP; }
    public float GetPinkKnightHP() { return PinkKnightHP; }
    public float GetBoxHP() { return BoxHP; }
    public float GetBarrelHP() { return BarrelHP; }
    public float GetChestHP() { return ChestHP; }
    public float GetFallingSkullHP() { return FallingSkullHP; }
    public float GetArrowDamage() { return ArrowDamage; }
    public float GetFireBallDamage() { return FireBallDamage; }
    public float GetCollectableBigValue() { return CollectableBigValue; }
    public float GetCollectableSmallValue() { return CollectableSmallValue; }
    public float GetGoldBigValue() { return GoldBigValue; }
    public float GetGoldSmallValue() { return GoldSmallValue; }
    public int GetSkullScore() { return SkullScore; }

    // Sets the weapon's speed, force and damage by the weapon and its wielder, scaled by the difficulty and the wielder's size
    public void SetWeaponProperties(string weaponName, string wielderName, WieldedWeapon weaponScript, float difficulty, float size)
    {
        // A name not in WeaponNames gives -1, and the array lookups below then throw.
        int i = System.Array.IndexOf(WeaponNames, weaponName);

        float WielderMultiplier = 1f;
        // Only Hero and Hero2 keep the full multiplier; any other wielder name gets
        // EnemyWielderMultiplier.
        if (wielderName != "Hero" && wielderName != "Hero2")
        {
            WielderMultiplier = EnemyWielderMultiplier;
        }

        // The factors differ per value: the wielder scales speed and rotation, size scales
        // rotation and push, and damage follows the difficulty alone. An enemy Axe at difficulty
        // 1.5 and size 1 gets speed 600*1.5*0.8 = 720, rotation 504, push 18 and damage 2.4.
        weaponScript.SetAngularVelocityMax(WeaponAngularVelocityMax[i] * difficulty * WielderMultiplier);
        weaponScript.SetRotationForce(WeaponRotationForce[i] * difficulty * WielderMultiplier * size);
        weaponScript.SetPushForce(WeaponPushForce[i] * difficulty * size);
        weaponScript.SetDamageMultiplier(WeaponDamageMultiplier[i] * difficulty);
    }
}
