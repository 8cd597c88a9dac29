/*
 * Places and animates an on-screen player button. Start moves buttons and shifts their touch
 * colliders according to the game mode and control scheme. While rotating is on, the sprite in
 * ObjectToRotate spins every frame, and SwitchRotationDirection reverses the direction of that
 * spin.
 */
using UnityEngine;

public class PlayerButton : MonoBehaviour
{
    public GameObject ObjectToRotate;
    private bool IsRotating;
    public GameObject PressedHighLight;

    private float RotationSpeed = 5;
    public float RotationDirectionMultiplier = -1;


    private void Start()
    {
        if (GameMaster.GM.GetGameMode() == "1p" || PlayerPrefsX.GetBool("Vs1p"))
        {
            // In one-player layouts the P1 button's x is mirrored, so a button at x = 3 moves to x
            // = -3.
            if (gameObject.name == "P1Button")
            {
                transform.localPosition = new Vector3(-transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
            }
        }
        else if (GameMaster.GM.GetUsingTwoButtonControls())
        {
            // With two-button controls, the left button's collider is offset 2.5 units toward -x.
            // The right button is placed at x = -5.5, and its collider is offset 2.5 units toward
            // +x.
            if (gameObject.name == "P1LeftButton")
            {

                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
                BoxCollider BoxColl = gameObject.GetComponent<BoxCollider>();
                BoxColl.center = BoxColl.center + new Vector3(-2.5f, 0, 0);
            }

            if (gameObject.name == "P1RightButton")
            {
                transform.localPosition = new Vector3(-5.5f, transform.localPosition.y, transform.localPosition.z);
                BoxCollider BoxColl = gameObject.GetComponent<BoxCollider>();
                BoxColl.center = BoxColl.center + new Vector3(2.5f, 0, 0);
            }

        }
        PressedHighLight.SetActive(false);
    }

    // Update is called once per frame
    private void Update()
    {
        if (IsRotating)
        {
            RotateButtonSprites();
        }
    }

    public void SwitchRotationDirection()
    {
        RotationDirectionMultiplier *= -1;
        // Flipping the y scale mirrors the sprite so its artwork matches the new spin direction.
        ObjectToRotate.transform.localScale = new Vector3(ObjectToRotate.transform.localScale.x, -ObjectToRotate.transform.localScale.y, ObjectToRotate.transform.localScale.z);
    }

    public void StartRotating()
    {
        IsRotating = true;
    }

    public void StopRotating()
    {
        IsRotating = false;
    }

    private void RotateButtonSprites()
    {
        // The rotation is applied per frame, not per second: with the default multiplier of -1,
        // each frame turns -5 degrees about z, which is about -300 degrees a second at 60 fps.
        ObjectToRotate.transform.Rotate(0, 0, RotationSpeed * RotationDirectionMultiplier);
    }

    public void PressedFXOn()
    {

    }

    public void PressedFXOff()
    {
         PressedHighLight.SetActive(false);
    }

}
