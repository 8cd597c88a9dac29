/*
 * Sets the tutorial text to "SLAY THE " followed by BossParent's chosen boss name.
 */
using UnityEngine;

public class BossLevelTutorial : MonoBehaviour {

    public BossParent BossParentScript;
    public tk2dTextMesh TutorialText;
	// Use this for initialization
	void Start () {
        TutorialText.text = "SLAY THE " + BossParentScript.GetBossName();
	}
}
