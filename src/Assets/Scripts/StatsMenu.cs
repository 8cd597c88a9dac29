/*
 * Fills the stats labels from PlayerPrefs in Awake. Any missing key is first created with zero, so
 * a first run shows zeros instead of failing to read.
 */
using UnityEngine;

public class StatsMenu : MonoBehaviour
{
    public tk2dTextMesh XPText;
    public tk2dTextMesh KillsText;
    public tk2dTextMesh DeathsText;
    public tk2dTextMesh VictoriesText;
    public tk2dTextMesh DefeatsText;
    public tk2dTextMesh TimePlayedText;
    
    

	// Use this for initialization
	void Awake ()
    {
	    if(!PlayerPrefs.HasKey("TotalXP"))
        {
            PlayerPrefs.SetInt("TotalXP", 0);
        }

        if(!PlayerPrefs.HasKey("TotalKills"))
        {
            PlayerPrefs.SetInt("TotalKills", 0);
        }

        if(!PlayerPrefs.HasKey("TotalDeaths"))
        {
            PlayerPrefs.SetInt("TotalDeaths", 0);
        }

        if(!PlayerPrefs.HasKey("TotalVictories"))
        {
            PlayerPrefs.SetInt("TotalVictories", 0);
        }

        if(!PlayerPrefs.HasKey("TotalDefeats"))
        {
            PlayerPrefs.SetInt("TotalDefeats", 0);
        }

        if(!PlayerPrefs.HasKey("TimePlayed"))
        {
            //set to 0
            float firstTimePlayed = 0.0f;
            // Play time is kept as a string of float seconds and parsed back with float.Parse for
            // display below.
            PlayerPrefs.SetString("TimePlayed", firstTimePlayed.ToString());
        }

        //Stats
        XPText.text         = string.Empty + PlayerPrefs.GetInt("TotalXP");
        KillsText.text      = string.Empty + PlayerPrefs.GetInt("TotalKills");
        DeathsText.text     = string.Empty + PlayerPrefs.GetInt("TotalDeaths");
        VictoriesText.text  = string.Empty + PlayerPrefs.GetInt("TotalVictories");
        DefeatsText.text    = string.Empty + PlayerPrefs.GetInt("TotalDefeats");
        TimePlayedText.text = getFormattedTimeFromSecond(float.Parse(PlayerPrefs.GetString("TimePlayed")));
	}

    /// <summary>
    /// Formats as hours, minutes and seconds with two digits each. Hours come from TotalHours
    /// truncated to an int, so they can exceed 24: 3725.4 gives "01:02:05" and 90000 gives
    /// "25:00:00".
    /// </summary>
    public string getFormattedTimeFromSecond(float second)
    {
        System.TimeSpan t = System.TimeSpan.FromSeconds(second);

        string retVal = string.Format("{0:D2}:{1:D2}:{2:D2}",

                        (int)t.TotalHours,
                        t.Minutes,
                        t.Seconds);

        return retVal;
    }
}
