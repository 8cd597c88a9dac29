/*
 * Moves and zooms a tk2d camera each frame to follow one or two heroes, or a chosen target at
 * level end. Start finds the heroes by tag and the two limit objects by name, picks the one- or
 * two-player mode and registers itself with GameMaster. Other scripts then switch modes through
 * SetPlayerOneDead, SetPlayerTwoDead and StartEndOfLevelZoom. Each mode works out the camera shift
 * that would put its target point, plus an upward offset, at the viewport centre. It clamps that
 * destination to the limit objects and eases position and zoom with SmoothDamp. Once started, the
 * end zoom takes priority over following.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour {

    /// <summary>
    /// Smoothing time for position; smaller values catch up faster.
    /// </summary>
    public float dampTime = 0.5f;
    /// <summary>
    /// SmoothDamp keeps this velocity between frames; all modes share it, so switching modes
    /// carries the current motion over.
    /// </summary>
    private Vector3 velocity = Vector3.zero;
    private GameObject HeroObject;
    private GameObject Hero2Object;

    private tk2dCamera CamScript;
    private GameObject CameraLimitUpRight;
    private GameObject CameraLimitDownLeft;

    /// <summary>
    /// Two-player zoom is clamped between these; single-target following eases toward
    /// MaxZoomFactor.
    /// </summary>
    private float MinZoomFactor = 0.7f;
    private float MaxZoomFactor = 0.8f;
    private float ZoomDampTime = 0.5f;
    /// <summary>
    /// Velocity state for Mathf.SmoothDamp on zoom, shared by every zoom call in this class.
    /// </summary>
    private float ZoomVelocity = 0.1f;
    private float ZoomFactorOnLevelStart = 0.85f;

    private Vector3 CamFollowOffset = new Vector3(0, 1.5f, 0);

    private Vector3 OriginalPos;

    /// <summary>
    /// True from the start in any mode other than "1p"; cleared once either death setter is called.
    /// </summary>
    private bool FollowTwoPlayers;
    private bool PlayerOneDead;
    private bool PlayerTwoDead;

    private bool LevelEndingZoomActivated;
    private GameObject LevelEndZoomTarget;
    private float LevelEndTargetZoomFactor = 1.5f;

    // Use this for initialization
    void Start ()
    {
        // In the basketball level the zoom range is lowered by 0.05 at both ends.
        if (GameMaster.GM.GetBallGameModeOn()) // this means that the BASKETBALL level is ON
        {
            MinZoomFactor = 0.65f;
            MaxZoomFactor = 0.75f;
            ZoomFactorOnLevelStart = 0.85f;
        }
        SetStartVars();
    }

    // Update is called once per frame
    void Update()
    {
        // Unity's null check, so nothing moves while no GameMaster instance exists.
        if(GameMaster.GM)
        {
            if (LevelEndingZoomActivated)
            {
                LevelEndingZoom();
            }
            else if (GameMaster.GM.GetGameSupposedToBePaused() == false)
            {
                // Following stops only when both players are flagged dead; the camera then stays
                // where it is.
                if (PlayerOneDead == false || PlayerTwoDead == false)
                {
                    FollowHeroMovement();
                }
            }             
        }
    }

    // called to start the end of level cutscene with a zoom
    public void StartEndOfLevelZoom(GameObject characterToZoomToInTheEnd)
    {
        // Nothing in this class clears the flag, so following stays off after this call.
        LevelEndingZoomActivated = true;
        LevelEndZoomTarget = characterToZoomToInTheEnd;
    }

    // to set that player two is dead
    public void SetPlayerTwoDead(bool playerTwoDead)
    {
        // Either setter switches to single-target following, even when called with false.
        PlayerTwoDead = playerTwoDead;
        FollowTwoPlayers = false;
    }


    // to set that player one is dead
    public void SetPlayerOneDead(bool playerOneDead)
    {
        PlayerOneDead = playerOneDead;
        FollowTwoPlayers = false;
    }

    // follows hero(es) position changes and has different behaviour according to living status of the players
    private void FollowHeroMovement()
    {
        // With player one dead in a two-player mode, the camera follows hero 2. Otherwise the
        // single-target branch below follows HeroObject.
        if(FollowTwoPlayers == false && PlayerOneDead == true && GameMaster.GM.GetGameMode() != "1p") // if one player is dead and we had both (so we are in a 2p mode)
        {
            // The viewport point supplies the depth. The world point at the viewport centre at
            // that depth is where the camera now looks, and delta is the shift needed to centre
            // the target. Delta's z is dropped so the camera keeps its depth.
            Vector3 point = GetComponent<Camera>().WorldToViewportPoint(Hero2Object.transform.position + CamFollowOffset);
            Vector3 delta = Hero2Object.transform.position + CamFollowOffset - GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0.5f, 0.5f, point.z));
            Vector3 destination = transform.position + new Vector3(delta.x, delta.y, 0);



            // X - AXIS LIMIT CODE
            if (destination.x > CameraLimitUpRight.transform.position.x)
            {
                destination.x = CameraLimitUpRight.transform.position.x;
            }
            else if (destination.x < CameraLimitDownLeft.transform.position.x)
            {
                destination.x = CameraLimitDownLeft.transform.position.x;
            }

            // Y - AXIS LIMIT CODE
            if (destination.y > CameraLimitUpRight.transform.position.y)
            {
                destination.y = CameraLimitUpRight.transform.position.y;
            }
            else if (destination.y < CameraLimitDownLeft.transform.position.y)
            {
                destination.y = CameraLimitDownLeft.transform.position.y;
            }




            transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);

            // Zoom is left alone when it is exactly 1; otherwise it eases toward MaxZoomFactor.
            if(CamScript.ZoomFactor != 1f)
            {
                CamScript.ZoomFactor = Mathf.SmoothDamp(CamScript.ZoomFactor, MaxZoomFactor, ref ZoomVelocity, ZoomDampTime);
            }
        }
        else if(FollowTwoPlayers == false) // if we only have one player to follow
        {
            Vector3 point = GetComponent<Camera>().WorldToViewportPoint(HeroObject.transform.position + CamFollowOffset);
            Vector3 delta = HeroObject.transform.position + CamFollowOffset - GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0.5f, 0.5f, point.z));
            Vector3 destination = transform.position + new Vector3(delta.x, delta.y, 0);

            

            // X - AXIS LIMIT CODE
            if (destination.x > CameraLimitUpRight.transform.position.x)
            {
                destination.x = CameraLimitUpRight.transform.position.x;
            }
            else if (destination.x < CameraLimitDownLeft.transform.position.x)
            {
                destination.x = CameraLimitDownLeft.transform.position.x;
            }

            // Y - AXIS LIMIT CODE
            if (destination.y > CameraLimitUpRight.transform.position.y)
            {
                destination.y = CameraLimitUpRight.transform.position.y;
            }
            else if (destination.y < CameraLimitDownLeft.transform.position.y)
            {
                destination.y = CameraLimitDownLeft.transform.position.y;
            }



            transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
            if (CamScript.ZoomFactor != 1f)
            {
                CamScript.ZoomFactor = Mathf.SmoothDamp(CamScript.ZoomFactor, MaxZoomFactor, ref ZoomVelocity, ZoomDampTime);
            }
        }
        else
        {
            float distanceBetweenPlayers = Vector3.Distance(HeroObject.transform.position, Hero2Object.transform.position);
            Vector3 DirectionBetweenPlayers = Vector3.Normalize((Hero2Object.transform.position - HeroObject.transform.position)); // TO KNOW IN WHAT DIRECTION THE OBJECT BETWEEN PLAYERS IS
            // This is the midpoint between the heroes. Example: heroes at (0,0) and (6,8) give
            // distance 10, direction (0.6,0.8) and midpoint (3,4).
            Vector3 originBetweenPlayers = DirectionBetweenPlayers * (distanceBetweenPlayers / 2) + HeroObject.transform.position;

            Vector3 point = GetComponent<Camera>().WorldToViewportPoint(originBetweenPlayers + CamFollowOffset);
            Vector3 delta = originBetweenPlayers + CamFollowOffset - GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0.5f, 0.5f, point.z));
            // Unlike the single-target branches, the full delta is added here, including z.
            Vector3 destination = transform.position + delta;


            

            // X - AXIS LIMIT CODE
            if(destination.x > CameraLimitUpRight.transform.position.x)
            {
                destination.x = CameraLimitUpRight.transform.position.x;
            }
            else if(destination.x < CameraLimitDownLeft.transform.position.x)
            {
                destination.x = CameraLimitDownLeft.transform.position.x;
            }

            // Y - AXIS LIMIT CODE
            if(destination.y > CameraLimitUpRight.transform.position.y)
            {
                destination.y = CameraLimitUpRight.transform.position.y;
            }
            else if(destination.y < CameraLimitDownLeft.transform.position.y)
            {
                destination.y = CameraLimitDownLeft.transform.position.y;
            }



            transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);

            // Zoom is inversely proportional to hero distance. Distance 10 gives 1, capped to 0.8.
            // Distance 20 gives 0.5, raised to 0.7. Distance 13.3 gives about 0.75 and is kept.
            // Distance 0 gives +Infinity, which is capped to MaxZoomFactor.
            float wantedZoomFactor = 10f / distanceBetweenPlayers; // less param = zoomed out more

            float wantedZoomFactorCapped = 0;

            wantedZoomFactorCapped = (wantedZoomFactor > MaxZoomFactor) ? MaxZoomFactor : ((wantedZoomFactor < MinZoomFactor) ? MinZoomFactor : wantedZoomFactor);

            CamScript.ZoomFactor = Mathf.SmoothDamp(CamScript.ZoomFactor, wantedZoomFactorCapped, ref ZoomVelocity, ZoomDampTime); 
        }
    }

    // called at the end of the level
    private void LevelEndingZoom()
    {
        // The camera moves only while the target has a Renderer that is visible to some camera;
        // otherwise it holds still that frame.
        if (LevelEndZoomTarget.GetComponent<Renderer>() && LevelEndZoomTarget.GetComponent<Renderer>().isVisible)
        {
            Vector3 point = GetComponent<Camera>().WorldToViewportPoint(LevelEndZoomTarget.transform.position + CamFollowOffset);
            Vector3 delta = LevelEndZoomTarget.transform.position + CamFollowOffset - GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0.5f, 0.5f, point.z));
            Vector3 destination = transform.position + new Vector3(delta.x, delta.y, 0);



            // X - AXIS LIMIT CODE
            if (destination.x > CameraLimitUpRight.transform.position.x)
            {
                destination.x = CameraLimitUpRight.transform.position.x;
            }
            else if (destination.x < CameraLimitDownLeft.transform.position.x)
            {
                destination.x = CameraLimitDownLeft.transform.position.x;
            }

            // Y - AXIS LIMIT CODE
            if (destination.y > CameraLimitUpRight.transform.position.y - 1f)
            {
                destination.y = CameraLimitUpRight.transform.position.y;
            }
            else if (destination.y < CameraLimitDownLeft.transform.position.y + 1f)
            {
                destination.y = CameraLimitDownLeft.transform.position.y;
            }




            transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);

            // Target zoom is 1.5, closer than any following zoom.
            if (CamScript.ZoomFactor != LevelEndTargetZoomFactor)
            {
                CamScript.ZoomFactor = Mathf.SmoothDamp(CamScript.ZoomFactor, LevelEndTargetZoomFactor, ref ZoomVelocity, ZoomDampTime);
            }
        }
    }

    void SetStartVars()
    {
        CamScript = GetComponent<tk2dCamera>();
        CamScript.forceResolutionInEditor = false;
        HeroObject = GameObject.FindWithTag("Player");
        Hero2Object = GameObject.FindWithTag("Player2");
        CameraLimitUpRight = GameObject.Find("CameraLimitUpRight");
        CameraLimitDownLeft = GameObject.Find("CameraLimitDownLeft");

        OriginalPos = transform.position;

        // Every mode other than "1p" starts out framing both heroes.
        if (GameMaster.GM.GetGameMode() == "1p")
        {
            FollowTwoPlayers = false;
        }
        else
        {
            FollowTwoPlayers = true;
        }

        GameMaster.GM.SetCamMovementScript(this);    

        // Following starts from zoom 0.85 and then eases toward each mode's target.
        CamScript.ZoomFactor = ZoomFactorOnLevelStart;
    }
}
