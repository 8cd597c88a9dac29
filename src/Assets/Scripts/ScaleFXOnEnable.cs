/*
 * Grows the object from zero to the scale it had at Awake each time it is enabled, using unscaled
 * time so it still grows when Time.timeScale is zero.
 */
using UnityEngine;

public class ScaleFXOnEnable : MonoBehaviour
{
    //Each time the object is enabled it grows from nothing to its size
    Vector3 OriginalScale;
    float ScaleSpeed = 4f;
    bool Scaling;

    void Awake()
    {
        OriginalScale = transform.localScale;
    }

    void OnEnable()
    {
        transform.localScale = Vector3.zero;
        Scaling = true;
    }

    void Update()
    {
        if (Scaling)
        {
            // At ScaleSpeed 4 the object gains four times its size per second, so it reaches full
            // size in about 0.25 s.
            transform.localScale += OriginalScale * ScaleSpeed * Time.unscaledDeltaTime;

            if (transform.localScale.x >= OriginalScale.x)
            {
                transform.localScale = OriginalScale;
                Scaling = false;
            }
        }
    }
}
