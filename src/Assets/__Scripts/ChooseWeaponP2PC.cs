/*
 * Keyboard navigation for player two's weapon panel, using the Player 2 swing buttons to move
 * OptionMarker across MenuOptions. Enter picks the marked weapon through ChooseWeaponScript's P2
 * methods, which ignore weapons whose buttons are inactive.
 */
using UnityEngine;

public class ChooseWeaponP2PC : MonoBehaviour {

    public GameObject OptionMarker;
    public GameObject[] MenuOptions;
    private int CurrentOptionIndex;

    private AudioSource ButtonSoundFX;

    public ChooseWeaponButton ChooseWeaponScript;

	private void Start () {
        ButtonSoundFX = GetComponent<AudioSource>();

        ChooseMenuOption (0);
        // The marker is hidden first and then shown again unless the mode is vs.
        OptionMarker.SetActive(false);

        if (GameMaster.GM.GetGameMode() != "vs") {
            OptionMarker.SetActive(true);
        } else {
            OptionMarker.SetActive(false);
        }
    }

    private void Update () {
        KeyboardControls();

    }

    private void KeyboardControls () {
        if (Input.GetButtonDown("Swing Right (Player 2)")) {
            
            // The index is clamped to the option range with no wraparound. The sound plays
            // regardless.
            if ( CurrentOptionIndex < MenuOptions.Length-1 ) {
                CurrentOptionIndex = CurrentOptionIndex + 1;
                ChooseMenuOption(CurrentOptionIndex);
            }
            ButtonSoundFX.Play();
        }

        if (Input.GetButtonDown("Swing Left (Player 2)")) {
            if ( CurrentOptionIndex > 0 ) {
                CurrentOptionIndex = CurrentOptionIndex - 1;
                ChooseMenuOption(CurrentOptionIndex);
            }
           ButtonSoundFX.Play();
        }

	    // Return is the same key player one's handler reads, so with both panels active one press
	    // confirms for both.
	    if (Input.GetKeyDown (KeyCode.Return) || Input.GetKeyDown (KeyCode.KeypadEnter) ) {
           ButtonSoundFX.Play();
            OpenChosenOption(); 
        } 

	}

    public void ChooseMenuOption (int optionIndex) {

        OptionMarker.transform.position = new Vector3( MenuOptions[optionIndex].transform.position.x, MenuOptions[optionIndex].transform.position.y, OptionMarker.transform.position.z );
        CurrentOptionIndex = optionIndex;
    }

    /// <summary>
    /// The order 0 Scimitar, 1 BroadSword, 2 Axe, 3 TwinBlade must match the MenuOptions layout.
    /// Other indices do nothing.
    /// </summary>
    private void OpenChosenOption () {
        if (CurrentOptionIndex == 0) {
            ChooseWeaponScript.ChooseScimitarP2();
        } else if (CurrentOptionIndex == 1) {
            ChooseWeaponScript.ChooseBroadSwordP2();
        } else if (CurrentOptionIndex == 2) {
            ChooseWeaponScript.ChooseAxeP2();
        } else if (CurrentOptionIndex == 3) {
            ChooseWeaponScript.ChooseTwinBladeP2();
        }
    }
}
