using UnityEngine;

public class ScaleUpEffect : MonoBehaviour
{
    //Makes the object pop: it grows at once and shrinks back to its size (HP and mana bars, stars)
    Vector3 OriginalScale;
    float ScaleUpAmount = 1.3f;
    float ScaleDownSpeed = 2f;
    bool ScaleEffectActive;

    void Awake()
    {
        OriginalScale = transform.localScale;
    }

    void Update()
    {
        if (ScaleEffectActive)
        {
            transform.localScale -= OriginalScale * ScaleDownSpeed * Time.unscaledDeltaTime;

            if (transform.localScale.x <= OriginalScale.x)
            {
                transform.localScale = OriginalScale;
                ScaleEffectActive = false;
            }
        }
    }

    public void StartScaleEffect()
    {
        transform.localScale = OriginalScale * ScaleUpAmount;
        ScaleEffectActive = true;
    }
}
