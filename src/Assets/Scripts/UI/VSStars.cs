using UnityEngine;

public class VSStars : MonoBehaviour 
{
	public GameObject[] StarsWhole;
	public GameObject[] StarsActive;
	int PointsToWin;

	//1 for player 1, 2 for player two
	public int PlayerID;

	//A script to set up the stars in the game menu for a round. They are either full and start, or they are filled in

	void Start () 
	{
		// Stars past the points needed are hidden; StarsActive must be at least as long as
		// StarsWhole.
		PointsToWin = GameMaster.GM.GetPointsNeededToWin();

		//Scores are where they are when the round starts, so when its called to update, the score will update instead of updating
		//then setting the score
		int p1score = PlayerPrefs.GetInt("VSScoreP1");
		int p2score = PlayerPrefs.GetInt("VSScoreP2");

		for(int i = 0; i < StarsWhole.Length; i++)
		{
			if(i < PointsToWin)
			{
				StarsWhole[i].SetActive(true);
				StarsActive[i].SetActive(false);
			}
			else
			{
				StarsWhole[i].SetActive(false);
			}
		}

		// Scores are read at round start; a missing key reads as 0, so no star is filled.
		if(PlayerID == 1)
		{
			for(int i = 0; i < StarsActive.Length; i++)
			{
				if(i < p1score)
				{
					StarsActive[i].SetActive(true);
				}
			}
		}
		else if (PlayerID == 2)
		{
			for(int i = 0; i < StarsActive.Length; i++)
			{
				if(i < p2score)
				{
					StarsActive[i].SetActive(true);
				}
			}
		}
		else
		{
			Debug.LogWarning("VSStars: PlayerID not valid.");
		}
	}

	public void ActivateStar(int score)
	{
		// score is 1-based: a score of 3 lights index 2, and 0 or a score past the array length
		// throws.
		StarsActive[score-1].SetActive(true);
		StarsWhole[score-1].GetComponent<ScaleUpEffect>().StartScaleEffect();
		StarsWhole[score-1].GetComponent<AudioSource>().Play();
	}

}
