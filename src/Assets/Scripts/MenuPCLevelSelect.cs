/*
 * Keyboard control for the level select screen: each frame it forwards Escape, Enter and the arrow
 * or WASD keys to the LevelSelectMenu on the same GameObject, and plays the click sound after
 * each.
 */
using UnityEngine;

public class MenuPCLevelSelect : MonoBehaviour
{
    AudioSource ButtonSoundFX;
    public MainMenu MainMenuScript;
    LevelSelectMenu LSMScript;

    // Use this for initialization
    void Start()
    {
        LSMScript = GetComponent<LevelSelectMenu>();
        ButtonSoundFX = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update()
    {
        KeyboardControls();
    }

    void KeyboardControls()
    {
        // Escape is checked first and Enter only in its else branch, so pressing both in one frame
        // only goes back to the players menu.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            MainMenuScript.PlayersMenuOpen();
            ButtonSoundFX.Play();

        }

        else if (Input.GetKeyDown(KeyCode.Return))
        {
            LSMScript.StoreMissionAndStartGame();
            ButtonSoundFX.Play();
        }
        // The four direction checks are independent, so several keys pressed in the same frame
        // each move the selection and each play the sound.
        if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
        {
            LSMScript.NextLevelLeft();
            ButtonSoundFX.Play();
            
            
        }
        if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
        {
            LSMScript.NextLevelRight();
            ButtonSoundFX.Play();
            
        }

        if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
        {
            LSMScript.NextLevelUp();
            ButtonSoundFX.Play();
            
        }
        if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
        {
            LSMScript.NextLevelDown();
            ButtonSoundFX.Play();
            
        }

    }


}
