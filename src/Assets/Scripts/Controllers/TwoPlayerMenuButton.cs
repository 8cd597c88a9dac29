/*
 * Main-menu toggle for a second player. Its indicator sprite follows the state MainMenu reports.
 */
using UnityEngine;

public class TwoPlayerMenuButton : MonoBehaviour 
{
	public GameObject SecondPlayerEnabledSprite;
	public MainMenu MainMenuScript;

	bool TwoPLayersActive;

	void Start () 
	{
		if(MainMenuScript.GetPlayerTwoActivated())
		{
			SecondPlayerEnabledSprite.SetActive(true);
		}
		else
		{
			SecondPlayerEnabledSprite.SetActive(false);
		}

		// Saves "1p" as the default mode on first run, so the check below always finds the key.
		if(!PlayerPrefs.HasKey("GameMode"))
		{
			PlayerPrefs.SetString("GameMode", "1p");
		}
		
		if(PlayerPrefs.HasKey("GameMode"))
		{
			if(PlayerPrefs.GetString("GameMode") == "1p")
			{
				TwoPLayersActive = false;
			}
			else
			{
				// Any saved mode other than "1p" starts the toggle as on.
				TwoPLayersActive = true;
			}
			
			if(MainMenuScript.GetPlayerTwoActivated())
			{
				SecondPlayerEnabledSprite.SetActive(true);
			}
			else
			{
				SecondPlayerEnabledSprite.SetActive(false);
			}
		}
	}

	public void TwoPlayerSwitch()
	{
		TwoPLayersActive = !TwoPLayersActive;

		// The sprite below follows MainMenu's reported state, not this local flag.
		MainMenuScript.PlayerTwoSwitch(TwoPLayersActive);

		if(MainMenuScript.GetPlayerTwoActivated())
		{
			SecondPlayerEnabledSprite.SetActive(true);
		}
		else
		{
			SecondPlayerEnabledSprite.SetActive(false);
		}
	}
}
