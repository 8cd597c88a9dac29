/*
 * Keyboard control for the challenges menu. Each frame, arrow or W/S keys move a selection marker
 * between MenuOptions, Enter opens the selected entry through MainMenuScript, and Escape returns
 * to the main menu. CurrentOptionIndex starts at 0 and is shared by the key handling,
 * ChooseMenuOption and OpenChosenOption.
 */
using UnityEngine;

public class MenuPCChallenges : MonoBehaviour
{
    public GameObject OptionMarker;
    public GameObject[] MenuOptions;
    int CurrentOptionIndex;
    AudioSource ButtonSoundFX;
    public MainMenu MainMenuScript;

    // Use this for initialization
    void Start()
    {
        // The click sound must be an AudioSource on this same GameObject, since Update plays it
        // after Start.
        ButtonSoundFX = GetComponent<AudioSource>();

    }

    // Update is called once per frame
    void Update()
    {
        KeyboardControls();
    }

    //KEYBOARD CONTROLS FOR PC BUILD BUILD:
    void KeyboardControls()
    {
        if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
        {
            // The index is clamped at both ends. With three options, Down at index 2 leaves it at
            // 2, but the click sound still plays.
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
            OpenChosenOption();
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            MainMenuScript.MainOpen();
        }

    }

    public void ChooseMenuOption(int optionIndex)
    {
        // Only the marker's y follows the chosen option; its x and z are kept.
        OptionMarker.transform.position = new Vector3(OptionMarker.transform.position.x, MenuOptions[optionIndex].transform.position.y, OptionMarker.transform.position.z);
        CurrentOptionIndex = optionIndex;
    }

    void OpenChosenOption()
    {
        //Survival Choose One or Two players
        if (CurrentOptionIndex == 0)
        {
            MainMenuScript.PlayersMenuSurvivalOpen();
        }
        //VS Challenge Choose One or Two players
        else if (CurrentOptionIndex == 1)
        {
            MainMenuScript.PlayersMenuVSOpen();
        }
        //Go back to main menu
        else if (CurrentOptionIndex == 2)
        {
            MainMenuScript.MainOpen();
        }
    }
}
