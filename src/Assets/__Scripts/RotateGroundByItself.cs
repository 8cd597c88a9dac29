using UnityEngine;

public class RotateGroundByItself : MonoBehaviour {

    //A floating piece of ground that turns slowly; it turns faster for a while when a knight climbs on it (ClimbPreventer)
    public float RotationSpeed = 2f;
    private float IncreasedRotationMultiplier = 4f;
    private float IncreasedRotationSeconds = 2f;
    private float IncreasedRotationTimeLeft;

    private void Update () {
        float Speed = RotationSpeed;

        if (IncreasedRotationTimeLeft > 0) {
            IncreasedRotationTimeLeft -= Time.deltaTime;
            Speed *= IncreasedRotationMultiplier;
        }
        transform.Rotate(0, 0, Speed * Time.deltaTime);
    }

    public void StartIncreasedRotation () {
        IncreasedRotationTimeLeft = IncreasedRotationSeconds;
    }
}
