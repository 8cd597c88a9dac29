/*
 * Plays an ending sequence. Start sets timeScale to 1, hides four objects and starts a coroutine
 * that reveals them 0.5, 5.2, 8.0 and 9.0 seconds after it begins. Escape becomes usable only once
 * the third object shows. OpenMainMenu marks the outro as seen, sets the menu start screen to
 * "Main" and loads MainMenu.
 */
using UnityEngine;
using System.Collections;

public class CampaignOutro : MonoBehaviour {

    public GameObject FirstToAppear;
    public GameObject SecondToAppear;
    public GameObject ThirdToAppear;
    public GameObject FourthToAppear;

    public tk2dTextMesh FirstTextMesh;
    public tk2dTextMesh SecondTextMesh;

    private string FirstTextWhole, SecondTextWhole;

    private float SecondsBeforeFirstObject = 0.5f;
    private float SecondsBeforeSecondObject = 5.2f;
    private float SecondsBeforeThirdObject = 8.0f;
    private float SecondsBeforeFourthObject = 9.0f;
    private float SecondsBetweenLetters = 0.05f;

    private bool CanUseEsc;

    private void Start () {

        // The reveal waits read scaled Time.time. A timeScale left at 0 from a paused game would
        // stall the sequence.
        Time.timeScale = 1.0f;

        // The full texts are stored here before any typing effect changes the meshes.
        FirstTextWhole = FirstTextMesh.text;
        SecondTextWhole = SecondTextMesh.text;

        FirstToAppear.SetActive(false);
        SecondToAppear.SetActive(false);
        ThirdToAppear.SetActive(false);
        FourthToAppear.SetActive(false);

        StartCoroutine (ShowObjectsAtCorrectTimes());

	}

    private void Update () {
        if (CanUseEsc &&Input.GetKeyDown (KeyCode.Escape)) { 
            OpenMainMenu ();
        } 
    }

    private IEnumerator ShowObjectsAtCorrectTimes () {

        float StartTime = Time.time;

        // Every wait is measured from the same StartTime, so the delays are absolute offsets. For
        // example, the second object appears 4.7 s after the first.
        while (Time.time < StartTime + SecondsBeforeFirstObject) {
            yield return null;
        }

        FirstToAppear.SetActive(true);

        while (Time.time < StartTime + SecondsBeforeSecondObject) {
            yield return null;
        }

        SecondToAppear.SetActive(true);

        while (Time.time < StartTime + SecondsBeforeThirdObject) {
            yield return null;
        }

        ThirdToAppear.SetActive(true);
        CanUseEsc = true;

        while (Time.time < StartTime + SecondsBeforeFourthObject) {
            yield return null;
        }

        FourthToAppear.SetActive(true);

    }

    /// <summary>
    /// Appends one character per step, waiting a frame and then SecondsBetweenLetters. It adds to
    /// whatever the mesh already holds, so the mesh needs clearing first.
    /// </summary>
    private IEnumerator TypeText (string textToWrite, tk2dTextMesh textMesh) {
       foreach (char letter in textToWrite.ToCharArray()) {
            textMesh.text += letter;
            yield return 0;
            yield return new WaitForSeconds(SecondsBetweenLetters );
       }
    }

    public void OpenMainMenu () {
        PlayerPrefsX.SetBool("CampaignOutroAlreadySeen", true);
        PlayerPrefs.SetString("MenuStartScreen", "Main");
        Application.LoadLevel("MainMenu");
    }
}
