/*
 * Applies a decaying random shake to this transform. Shake or CustomShake records the current
 * position, sets the intensity and per-frame decay, and bumps the main tk2d camera's zoom. Update
 * then jitters position within a sphere of that radius and tilts around z until the intensity
 * reaches zero, when rotation returns to zero. Start registers the component with GameMaster.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {

    Vector3 originPosition = Vector3.zero;
    Vector3 originRotationVector = Vector3.zero;
    Quaternion originRotation;
    float shake_decay;
    float shake_intensity;
    // shake the camera for cool FX??
    tk2dCamera CamScript;
    Transform T;

    private Vector3 OriginalPos;

    void Start()
    {
        CamScript = Camera.main.GetComponent<tk2dCamera>();
        T = transform;
        GameMaster.GM.SetCamShakeScript(this);
        OriginalPos = T.position;
    }

    // Update is called once per frame
    void Update () {
	// it is a decaying random shake
        if(shake_intensity > 0)
        {
            Vector3 pos = originPosition + Random.insideUnitSphere * shake_intensity;
            T.rotation = Quaternion.AngleAxis(originRotationVector.z + Random.Range(-shake_intensity, shake_intensity) * 0.2f, Vector3.forward);
            // z stays at the value from Start, so only x and y jitter.
            T.position = new Vector3(pos.x, pos.y, OriginalPos.z);
            // Decay is subtracted per frame, not per second. Shake() starts at 0.05 and loses 0.01
            // a frame, lasting 5 frames; a multiplier of 2 lasts 10.
            shake_intensity -= shake_decay;
            if (shake_intensity <= 0)
            {
                T.rotation = originRotation;
            }
        }
    }

    // used to shake
    public void Shake(float shakeMultiplier = 1f)
    {
        originPosition = T.position;
        originRotation = Quaternion.AngleAxis(0f, Vector3.forward);
        shake_intensity = 0.05f * shakeMultiplier;
        shake_decay = 0.01f;
        // This component never reverses the zoom bump.
        CamScript.ZoomFactor += 0.035f;
    }

    // do a custom made shake
    public void CustomShake(float shakeIntensity, float shakeDecay, float zoomAmount)
    {
        originPosition = T.position;
        originRotation = Quaternion.AngleAxis(0f, Vector3.forward);
        shake_intensity = shakeIntensity;
        shake_decay = shakeDecay;
        CamScript.ZoomFactor += zoomAmount;
    }
}
