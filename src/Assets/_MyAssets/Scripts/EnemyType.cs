/*
 * Inspector-set enemy data: rank flags, a size value and weapon choice.
 */
using UnityEngine;

public class EnemyType : MonoBehaviour {
	
	public bool IsOfficer;
	public bool IsGeneral;
	public float Size = 1.0f;
	public bool RandomizeWeapon = true;
	public string WeaponName = "Random";
}
