using UnityEngine;

public class FirstTimeHowToPlayPC : MonoBehaviour {
	public InGameMenu IGMScript;
	
	// Update is called once per frame
	void Update () {
		
		// Either Enter key, main or keypad, dismisses the first-time tutorial.
		if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) )
		{
			IGMScript.FirstTimeTutorialInactivate();
		}
	}
}
