/*
 * Drifts a cloud sideways and pulses its vertical scale every frame. It reverses direction when it
 * gets too far from the camera, a distance derived from the screen width. Speeds are per frame,
 * not per second.
 */
using UnityEngine;

public class CloudMovement : MonoBehaviour {

    private Transform T;
    private GameObject MainCameraObject;
    private float PosXMax, PosXMin;

    private float ScaleMax = 1.05f;

    private bool HeadingRight = true;
    private float MovementSpeed = 0.015f;
    private float ScalingSpeed = 0.008f;

    private float MaxDistanceFromCamera;

    private bool LowPerformanceSettingsOn;

    private void Start () {
        T = transform;
        SetCloud ();
    }

    private void Update () {
        if (!LowPerformanceSettingsOn) {
            MoveCloud();
            ScalingAnimation();
        } 
    }

    private void MoveCloud () {

        // Leftward movement uses half the speed of rightward movement.
        if (HeadingRight) {
            T.localPosition = new Vector3(T.localPosition.x + MovementSpeed, T.localPosition.y, T.localPosition.z);
        } else {
            T.localPosition = new Vector3(T.localPosition.x - MovementSpeed/2f, T.localPosition.y, T.localPosition.z);
        }

        // For example, with the camera at x = 10 and MaxDistanceFromCamera = 3, the cloud turns
        // left once it passes x = 13.
        if (T.position.x > MainCameraObject.transform.position.x + MaxDistanceFromCamera) {
            ChangeDirection(false);
        } else if (T.position.x < MainCameraObject.transform.position.x - MaxDistanceFromCamera) {
            ChangeDirection(true);
        }
    }

    private void ScalingAnimation () {
        // The sign flips at the bounds, so the y scale bounces between about 0.9 and 1.05.
        if (T.localScale.y >= ScaleMax || T.localScale.y < 0.9f) {
            ScalingSpeed = ScalingSpeed * (-1);
        }
        T.localScale = new Vector3(T.localScale.x, T.localScale.y + ScalingSpeed, T.localScale.z);
    }

    private void SetCloud () {
        // Random.Range with integers returns 0..999. Below 500 heads right, so right-moving clouds
        // get speeds under 0.003. For example, 800 heads left at 0.0048, moving 0.0024 per frame.
        float randomNumber = Random.Range(0, 1000);
        if (randomNumber < 500f) {
            HeadingRight = true;
        } else {
            HeadingRight = false;
        }

        MovementSpeed = 0.000006f * randomNumber;

        randomNumber = Random.Range(0, 1000);
        ScalingSpeed = 0.0000008f * randomNumber;

        MainCameraObject = Camera.main.gameObject;
        // This is the world x of the screen's right edge, which is an absolute position, not an
        // offset from the camera.
        Vector3 Point = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0.0f, 0.0f));

        MaxDistanceFromCamera = Point.x / 1.6f;


    }

    private void ChangeDirection (bool TurningRight) {
        if (TurningRight) {
            HeadingRight = true;
        } else if (!TurningRight) {
            HeadingRight = false;
        }
    }

}
