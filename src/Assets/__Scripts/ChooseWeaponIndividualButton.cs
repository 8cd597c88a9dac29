/*
 * Shows exactly one of three level indicators on a weapon button. Any level other than 1, 2 or 3
 * leaves the indicators as they were.
 */
using UnityEngine;

public class ChooseWeaponIndividualButton : MonoBehaviour {

    public GameObject WeaponLevelOne, WeaponLevelTwo, WeaponLevelThree;

    public void SetWeaponLevel(int lvl) {
        if (lvl == 1) {
            WeaponLevelOne.SetActive(true);
            WeaponLevelTwo.SetActive(false);
            WeaponLevelThree.SetActive(false);
        } else if (lvl == 2) {
            WeaponLevelOne.SetActive(false);
            WeaponLevelTwo.SetActive(true);
            WeaponLevelThree.SetActive(false);
        } else if (lvl == 3) {
            WeaponLevelOne.SetActive(false);
            WeaponLevelTwo.SetActive(false);
            WeaponLevelThree.SetActive(true);
        }
    }
}
