using UnityEngine;

public class TutorialText : MonoBehaviour 
{
	//In the prefabs folder, the TutorialHandler object has a slot called "Tutorial Text"
	//This script is used on a canvas that has text and a button for continuing
	public GameObject PauseButton;

	void Start()
	{
		// PauseGame is used as a toggle and is only called when the state differs from the one
		// wanted.
		if(!GameMaster.GM.GetGameSupposedToBePaused())
		{
			GameMaster.GM.PauseGame();
		}
		
		PauseButton.SetActive(false);
	}

	public void DestroyObject()
	{
		if(GameMaster.GM.GetGameSupposedToBePaused())
		{
			GameMaster.GM.PauseGame();
		}

		PauseButton.SetActive(true);
		// This script must sit on a child of the tutorial root, because the whole parent is
		// destroyed.
		Destroy(transform.parent.gameObject);
	}
}
