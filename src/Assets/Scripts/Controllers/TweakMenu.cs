/*
 * Debug menu that, once opened, pauses the game and each frame sets a weapon's rotation force from
 * a slider, showing the value as text.
 */
using UnityEngine;

public class TweakMenu : MonoBehaviour 
{
	public WieldedWeapon WeaponScript;
	public tk2dUIScrollbar WeaponRotationSpeedSlider;
	public tk2dTextMesh WeaponRotOutput;
	public float WeaponRotMax = 1000.00f;

	bool InGameMenuActive = false;

	void Start () 
	{
		if(WeaponRotationSpeedSlider)
		{
			if(!InGameMenuActive)
			{
				// InGameMenuActive is always false at Start, so an assigned slider and its
				// renderer always start hidden.
				WeaponRotationSpeedSlider.enabled = false;
				WeaponRotationSpeedSlider.gameObject.GetComponent<Renderer>().enabled = false;
			}
		}
	}

	void Update () 
	{
		if(InGameMenuActive)
		{
			// Slider value times WeaponRotMax; for example, 0.5 x 1000 gives a force of 500.
			float rotSliderVal = WeaponRotationSpeedSlider.Value * WeaponRotMax;
			WeaponScript.SetRotationForce(rotSliderVal);
			
			WeaponRotOutput.text = "" + rotSliderVal;
			WeaponRotOutput.Commit();
		}
	}

	public void OpenInGameMenu()
	{
		InGameMenuActive = true;
		GameMaster.GM.PauseGame();
		WeaponRotationSpeedSlider.enabled = true;
		WeaponRotationSpeedSlider.gameObject.GetComponent<Renderer>().enabled = true;
	}
}
