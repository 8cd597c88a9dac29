/*
 * Keyboard control for the in-game menu shown with the mission briefing: arrow or W/S keys move a
 * marker between MenuOptions, Enter plays the click and runs the selected entry, and Escape goes
 * to the main menu through IGMScript. Option 0 toggles the in-game menu, option 1 restarts the
 * level through GameMaster.GM, and option 2 goes to the main menu.
 */
using UnityEngine;

public class MissionBriefingPC : MonoBehaviour {

    public InGameMenu IGMScript;
    public GameObject OptionMarker;
    public GameObject[] MenuOptions;
    int CurrentOptionIndex;
    AudioSource ButtonSoundFX;

    void Start ()
    {
        ButtonSoundFX = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update ()
    {
        KeyboardControls();
    }

    void KeyboardControls()
    {
        if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
        {
            // The index is clamped to the option list, so with three options it stays in 0 to 2,
            // and the sound plays on every press.
            if (CurrentOptionIndex < MenuOptions.Length - 1)
            {
                CurrentOptionIndex++;
                ChooseMenuOption(CurrentOptionIndex);
            }
            ButtonSoundFX.Play();
            
        }
        if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
        {
            if (CurrentOptionIndex > 0)
            {
                CurrentOptionIndex--;
                ChooseMenuOption(CurrentOptionIndex);
            }
            ButtonSoundFX.Play();
            
        }
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            ButtonSoundFX.Play();
            OpenChosenOption();
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            IGMScript.GoToMainMenu();
        }
    }


    public void ChooseMenuOption(int optionIndex)
    {
        OptionMarker.transform.position = new Vector3(OptionMarker.transform.position.x, MenuOptions[optionIndex].transform.position.y, OptionMarker.transform.position.z);

        CurrentOptionIndex = optionIndex;

    }

    void OpenChosenOption()
    {
        if (CurrentOptionIndex == 0)
        {
            IGMScript.OpenOrCloseInGameMenu();
        }
        else if (CurrentOptionIndex == 1)
        {
            // GameMaster.GM must exist here. The prefs are saved before the restart is requested.
            GameMaster.GM.SavePlayerPrefsVars();
            GameMaster.GM.RestartCurrentLevel();
        }
        else if (CurrentOptionIndex == 2)
        {
            IGMScript.GoToMainMenu();
        }
    }
}
