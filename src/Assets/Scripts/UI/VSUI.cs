using UnityEngine;

public class VSUI : MonoBehaviour 
{
	//The duel HUD: each player's stars. A round won adds a point and lights the next star.
	public VSStars PlayerOneStars;
	public VSStars PlayerTwoStars;

	public void GainStar(int player)
	{
		int score = PlayerPrefs.GetInt("VSScoreP" + player) + 1;

		PlayerPrefs.SetInt("VSScoreP" + player, score);

		if(player == 1)
		{
			PlayerOneStars.ActivateStar(score);
		}
		else
		{
			PlayerTwoStars.ActivateStar(score);
		}
	}
}
