/*
 * Runs the countdown before a mission. Start registers this counter with GameMaster and turns the
 * tutorial objects on or off by game mode. Counting begins only after StartStartCounter is called.
 */
using UnityEngine;

public class StartCounter : MonoBehaviour
{

    float CounterSeconds = 3.0f;
    tk2dTextMesh CounterText;

    bool CounterStarted;

    string LatestText;

    Vector3 CounterTextNumberScale = new Vector3(3.0f, 3.0f, 1.0f);
    Vector3 OriginalScale;

    ScaleFXOnEnable ScaleFXScript;

    public GameObject TutorialRelated;
    public GameObject TwoPlayerTutorial;

    public GameObject DeathMatchUI;
    public GameObject SkullUI;
    public GameObject VSUI;

    public AudioSource CounterEndSound;

    // Use this for initialization
    void Start()
    {
        CounterText = GetComponent<tk2dTextMesh>();
        CounterText.text = string.Empty;
        ScaleFXScript = GetComponent<ScaleFXOnEnable>();
        GameMaster.GM.SetMissionStartCounter(this);

        if(GameMaster.GM.GetGameMode() != "vs")
        {
            TutorialRelated.SetActive(true);
        }

        if(GameMaster.GM.GetGameMode() != "1p")
        {
            TwoPlayerTutorial.SetActive(true);
        }

        TwoPlayerTutorial.SetActive(false);

        OriginalScale = CounterText.transform.localScale;

        // In vs mode the countdown starts just below zero, so it ends about 1 second after
        // starting instead of about 4.
        if(GameMaster.GM.GetGameMode() == "vs") CounterSeconds = -0.001f;
    }

    // Update is called once per frame
    void Update()
    {
        if (CounterStarted && GameMaster.GM)  CounterHandler();
    }

    public void StartStartCounter()
    {
        CounterStarted = true;
    }

    void CounterHandler()
    {
        CounterSeconds -= Time.deltaTime;

        // Ends at -1 rather than 0, so a 3 second counter runs for about 4 seconds.
        if (CounterSeconds < -1)
        {
            TutorialRelated.SetActive(false);
            TwoPlayerTutorial.SetActive(false);

            // Deactivating its own object stops Update, so this end block runs once.
            gameObject.SetActive(false);
            GameMaster.GM.SetGameStarted(true);


            if (GameMaster.GM.GetGameMode() != "vs")
            {
                // Mission types 1 and 2 show the deathmatch UI, type 3 shows the skull UI, and any
                // other type shows neither.
                if (GameMaster.GM.GetMissionType() == 1 || GameMaster.GM.GetMissionType() == 2)
                {
                    DeathMatchUI.SetActive(true);
                }
                else if (GameMaster.GM.GetMissionType() == 3)
                {
                    SkullUI.SetActive(true);
                }
            }
            else VSUI.SetActive(true);


        }
    }
}
