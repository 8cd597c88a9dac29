/*
 * Shows this button group only when the current level index is 59, with both next-level buttons
 * hidden; otherwise it deactivates itself. If the campaign-outro PlayerPrefs key has never been
 * stored, it also moves the group to x = 0 and hides the menu and restart buttons.
 */
using UnityEngine;

public class CampaignEndingButton : MonoBehaviour {

    public GameObject MenuButton;
    public GameObject RestartButton;
    public GameObject NextLevelButton;
    public GameObject NextLevelDisabledButton;

    // Use this for initialization
    void Start ()
    {
        if(GameMaster.GM.GetCurrentLevelIndex() == 59)
        {
            this.gameObject.SetActive(true);
            NextLevelButton.SetActive(false);
            NextLevelDisabledButton.SetActive(false);

            if(PlayerPrefs.HasKey("CampaignOutroAlreadySeen") == false)
            {
                // Only x is reset; y and z keep their scene values.
                this.transform.position = new Vector3(0, this.transform.position.y, this.transform.position.z);
                MenuButton.SetActive(false);
                RestartButton.SetActive(false);
                NextLevelButton.SetActive(false);
                NextLevelDisabledButton.SetActive(false);
            }
        }
        else
        {
            this.gameObject.SetActive(false);
        }
	}
	
}
