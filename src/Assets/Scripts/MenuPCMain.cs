/*
 * Keyboard control for the main menu: arrow or W/S keys move a marker between MenuOptions, Enter
 * opens the selected entry, and Escape quits through MainMenuScript.ExitGame. CurrentOptionIndex
 * starts at 0 and is kept by the key handling, ChooseMenuOption and OpenChosenOption.
 */
using UnityEngine;

public class MenuPCMain : MonoBehaviour
{
    public GameObject OptionMarker;
    public GameObject[] MenuOptions;
    int CurrentOptionIndex;
    AudioSource ButtonSoundFX;
    public MainMenu MainMenuScript;

    // Use this for initialization
    void Start()
    {
        ButtonSoundFX = GetComponent<AudioSource>();

    }

    // Update is called once per frame
    void Update ()
    {
        KeyboardControls();
    }

    //KEYBOARD CONTROLS FOR PC BUILD BUILD:
    void KeyboardControls()
    {
        // Moves stop at the first and last option, so with four options the index stays in 0 to 3.
        // The sound plays even when the index cannot move.
        if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
        {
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
        // Unlike the other menus, Enter plays no click sound here.
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            OpenChosenOption();
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            MainMenuScript.ExitGame();
        }
    }

    public void ChooseMenuOption(int optionIndex)
    {
        OptionMarker.transform.position = new Vector3(OptionMarker.transform.position.x, MenuOptions[optionIndex].transform.position.y, OptionMarker.transform.position.z);

        CurrentOptionIndex = optionIndex;

    }

    void OpenChosenOption()
    {
        // The order of MenuOptions must match these indices: 0 players, 1 challenges, 2 settings,
        // 3 exit.
        if(CurrentOptionIndex == 0)
        {
            MainMenuScript.PlayersMenuOpen();
        }
        else if (CurrentOptionIndex == 1)
        {
            MainMenuScript.ChallengesMenuOpen();
        }
        else if (CurrentOptionIndex == 2)
        {
            MainMenuScript.Settings();
        }

        else if (CurrentOptionIndex == 3)
        {
            MainMenuScript.ExitGame();
        }
        
    }
}
