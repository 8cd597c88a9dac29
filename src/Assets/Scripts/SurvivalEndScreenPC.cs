/*
 * Keyboard menu for the survival end screen, with Restart at index 0 and Main Menu at index 1.
 * Update polls the keys each frame. Down or S and Up or W move the selection within the bounds of
 * the option array and move the marker. The button sound plays even when the selection is already
 * at an edge. Enter plays the sound and opens the chosen option, and Escape goes straight to the
 * main menu. CurrentOptionIndex starts at 0, so Restart is chosen until a key moves it.
 */
using UnityEngine;

public class SurvivalEndScreenPC : MonoBehaviour
{
    public InGameMenu IGMScript;
    public GameObject OptionMarker;
    public GameObject[] MenuOptions;

    /*
    options available
        0 = Restart
        1 = Main Menu
    */

    int CurrentOptionIndex;

    AudioSource ButtonSoundFX;

    // Use this for initialization
    void Start()
    {
        ButtonSoundFX = GetComponent<AudioSource>();
    }


    // Update is called once per frame
    void Update()
    {
        KeyboardControls();
    }

    void KeyboardControls()
    {
        //down
        if(Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
        {
            // Stops at the last option without wrapping around.
            if (CurrentOptionIndex < MenuOptions.Length-1)
            {
                CurrentOptionIndex++;
                ChooseMenuOption(CurrentOptionIndex);
            }
            ButtonSoundFX.Play();
        }
        //up
        if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
        {
            if (CurrentOptionIndex > 0)
            {
                CurrentOptionIndex--;
                ChooseMenuOption(CurrentOptionIndex);
            }
            ButtonSoundFX.Play();
        }
        //return
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            ButtonSoundFX.Play();
            OpenChosenOption();
        }
        //back
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            IGMScript.GoToMainMenu();
        }
    }

    public void ChooseMenuOption(int optionIndex)
    {
        //set marker to chosen button
        OptionMarker.transform.position = new Vector3(OptionMarker.transform.position.x, MenuOptions[optionIndex].transform.position.y, OptionMarker.transform.position.z);
        //remember the chosen option so we are able to open/activate it
        CurrentOptionIndex = optionIndex;
        
    }

    void OpenChosenOption()
    {
        //restart
        if (CurrentOptionIndex == 0)
        {
            // Saves the player prefs values before the level reloads.
            GameMaster.GM.SavePlayerPrefsVars();
            GameMaster.GM.RestartCurrentLevel();
        }
        //main menu
        else if (CurrentOptionIndex == 1)
        {
            IGMScript.GoToMainMenu();
        }
    }
}
