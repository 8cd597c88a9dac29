using UnityEngine;

public class ScoreUI : MonoBehaviour
{
    //The stars (score) gained during the level, shown in the HUD. At the end of the level they are unloaded into the total XP.

    public static ScoreUI SUI;

    private int ScoreDuringLevel;
    private bool StarsUnloaded;
    private tk2dTextMesh ScoreText;

    void Awake()
    {
        if (SUI != null)
            Destroy(this);
        else
            SUI = this;

        // Runs for a duplicate too, since Destroy takes effect only at frame end.
        ScoreText = GetComponent<tk2dTextMesh>();
        ScoreText.text = "0";
    }

    public void AddScore(int points, Vector3 worldPos, bool startStarFlow)
    {
        ScoreDuringLevel += points;
        ScoreText.text = ScoreDuringLevel.ToString();

        if (startStarFlow)
        {
            StarFlow.SF.StartStarFlowToScoreUI(worldPos, points);
        }
    }

    public int GetScoreDuringLevel()
    {
        return ScoreDuringLevel;
    }

    public void UnloadStarsAtLevelEnd()
    {
        // The flag keeps repeated calls from adding the level score to TotalXP twice.
        if (!StarsUnloaded)
        {
            StarsUnloaded = true;
            PlayerPrefs.SetInt("TotalXP", PlayerPrefs.GetInt("TotalXP") + ScoreDuringLevel);
        }
    }
}
