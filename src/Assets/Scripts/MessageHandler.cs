/*
 * Shows one gameplay tip from a fixed list on a text mesh. Start picks a random tip, and
 * ShowNextTip steps to the following one, wrapping to the first after the last. CurrentTipIndex
 * holds the position of the shown tip, so stepping continues from it.
 */
using UnityEngine;

public class MessageHandler : MonoBehaviour {
    public tk2dTextMesh TextMeshForMessages;
    int CurrentTipIndex;

    /// <summary>
    /// Seventeen tips. The index logic relies only on NormalTips.Length, so entries can be added or
    /// removed as long as the list stays non-empty.
    /// </summary>
    string[] NormalTips = new string[]
    {
        "SLOWING DOWN A STRIKE BEFORE IMPACT WILL REDUCE THE DAMAGE CAUSED.",
        "ALL THE WEAPONS HAVE THEIR OWN STRENGHTS AND WEAKNESSES.",
        "TREASURE CHESTS USUALLY HOLD MORE VALUABLE LOOT THAN BOXES OR BARRELS.",
        "NOT ALL STRIKES ARE EQUALLY DAMAGING. SWING HARD AND PAST THE OPPONENT'S WEAPON.",
        "IF IT'S EASY FOR YOU TO FALL OF AN ISLAND, IT'S EASY FOR YOUR ENEMIES AS WELL.",
        "IT'S DANGEROUS TO GO ALONE. TRY WITH TWO KNIGHT CO-OP.",
        "BREAK BOXES, BARRELS AND TREASURE CHESTS TO FIND MORE HEALTH AND GEMS.",
        "CO-OP KNIGHTS ARE WEAKENED INDIVIDUALLY BUT CAN BE STRONGER WHEN WORKING TOGETHER.",
        "COLLECT GEMS TO TEMPORARILY MAKE YOUR KNIGHT FASTER AND STRONGER.",
        "GEMS CAN BE COLLECTED DURING THE BOOST TO PROLONG THE EFFECT.",
        "THE UNDEAD LEGION DRAWS POWERS FROM NEARBY FLAMING SKULLS.",
        "FALLING DOES NOT DESTROY A FLAMING SKULL. IT NEEDS TO BE CRUSHED WITH A WEAPON.",
        "WARNING: FIREBALLS MAY CAUSE SEVERE BURNS AND BE HAZARDOUS TO A KNIGHTS HEALTH.",
        "HITTING AN ENEMY HARD MAY LEAD TO A CRITICAL HIT AND EXTRA STARS.",
        "GAIN EXTRA STARS BY PERFORMING FAST STRIKE COMBOS.",
        "UPGRADES GAINED FROM CAMPAIGN LEVELS MAKE WEAPONS FASTER AND MORE POWERFUL.",
        "YOU CAN UNLOCK NEW WEAPONS AND WEAPON UPGRADES IN CAMPAIGN MODE."
    };

    // Use this for initialization
    void Start ()
    {
        RandomTipOutput();
	}

    void RandomTipOutput()
    {
        //Math.random between 0 and NormalTips.Length - 1
        CurrentTipIndex = Random.Range(0, NormalTips.Length);
        // Random.Range with int arguments excludes the maximum, so with 17 tips the index is 0 to
        // 16 and always valid here.
        TextMeshForMessages.text = NormalTips[CurrentTipIndex];
    }

    void ShowNextTip()
    {
        // Using >= also resets any index at or past the last entry. With 17 tips, index 16 goes to
        // 0 and index 5 goes to 6.
        if(CurrentTipIndex >= (NormalTips.Length - 1))
        {
            CurrentTipIndex = 0;
        }
        else
        {
            CurrentTipIndex ++;
        }

        TextMeshForMessages.text = NormalTips[CurrentTipIndex];

    }
}
