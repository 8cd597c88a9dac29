using UnityEngine;

public class ManaBar : MonoBehaviour
{

    tk2dClippedSprite ManaSprite;
    Color OriginalColor;
    public Color ActivatedColor;
    bool GemBonusActivated;

    float ManaMax;
    //Show only the picture of mana when mana is below 95%, this is to make sure the player possibly can not have full mana all the time. Only when mana is full from full blown bonus can mana be full.
    float VisibilityLimit = 0.94f;

    /// <summary>
    /// Runs in Awake so the sprite and its colour are cached before other scripts call these
    /// methods from their Start.
    /// </summary>
    void Awake()
    {
        SetStartVars();
    }

    // Update is called once per frame
    void Update()
    {
       
    }



    void SetStartVars()
    {
        ManaSprite = GetComponent<tk2dClippedSprite>();
        OriginalColor = ManaSprite.color;
    }

    public void ActivateGemBonus()
    {
        GemBonusActivated = true;
        ManaSprite.color = ActivatedColor;
    }

    public void StopGemBonus()
    {
        ManaSprite.color = OriginalColor;
    }

    public void SetManaMax(float ManaValue)
    {
        ManaMax = ManaValue;
    }

    /// <summary>
    /// Needs SetManaMax first; with ManaMax 0 the ratio is infinite or NaN. With a max of 100, 96
    /// is drawn at 0.94, 100 shows full and 50 shows 0.5.
    /// </summary>
    public void SetMana(float ManaValue)
    {
        if(((ManaValue/ManaMax) > VisibilityLimit) && (ManaValue / ManaMax) < 1)
        {
            //Mana percentage shown is visually limited even when the mana is actually at full. 
            ManaSprite.clipTopRight = new Vector2(VisibilityLimit, 1);
        }
        else
        {
            //Mana percentage is shown normally
            ManaSprite.clipTopRight = new Vector2(ManaValue/ManaMax, 1);
        }
    }
}
