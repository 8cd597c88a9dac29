/*
 * Shows health by clipping a tk2d sprite's right edge to the HP fraction, and swaps its color
 * during invulnerability; SetHealthMax must be called before SetHealth, which divides by it.
 */
using UnityEngine;

public class HPBar : MonoBehaviour {

    public tk2dClippedSprite HPSprite;
    Color OriginalColor;
    public Color InvulnerabilityColor;

    float HealthMax;

    float VisibilityLimit = 0.95F;

    void Start()
    {
        SetStartVars();
    }

    void Update()
    {
    }

    void SetStartVars()
    {
        OriginalColor = HPSprite.color;
    }

    public void StartInvulnerability()
    {
        HPSprite.color = InvulnerabilityColor;
    }

    public void StopInvulnerability()
    {
        HPSprite.color = OriginalColor;
    }

    public void SetHealthMax(float HealthValue)
    {
        HealthMax = HealthValue;
    }

    public void SetHealth(float HealthValue)
    {
        // A fraction just under full is capped at VisibilityLimit so the bar looks visibly short:
        // 98 of 100 gives 0.98, which is drawn as 0.95.
        if (HealthValue/HealthMax > VisibilityLimit && HealthValue / HealthMax < 1f)
        {
            HPSprite.clipTopRight = new Vector2(VisibilityLimit, 1f);
        }
        else
        {
            HPSprite.clipTopRight = new Vector2((HealthValue / HealthMax), 1f);
        }
    }
}
