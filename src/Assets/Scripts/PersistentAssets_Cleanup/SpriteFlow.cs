/*
 * Pools the children of this object as flying sprites that stream toward the object named
 * ChestIcon. Five parallel lists share one index per child, in child order. ReleaseSpriteFlow
 * places free sprites at a start point with a random speed. Each Update then steers every active
 * sprite toward the chest with a shrinking random push and rising speed. FixedUpdate copies that
 * direction into the rigidbody velocity. A sprite is parked back at the inactive position when its
 * GoldFlowSprite raises TimeToReset. Start must have filled the lists before any release has an
 * effect.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SpriteFlow : MonoBehaviour
{
    GameObject TreasureChestIcon;

    List<GameObject> SpriteObjects = new List<GameObject>();
    List<GoldFlowSprite> GoldFlowSpriteClasses = new List<GoldFlowSprite>();
    List<bool> SpritesActivated = new List<bool>();
    List<Vector3> MoveDirection = new List<Vector3>();
    List<float> Speeds = new List<float>();
    List<int> SpritePushed = new List<int>();

    /// <summary>
    /// Number of sprites in flight; Update skips all steering work while it is zero.
    /// </summary>
    int AmountSpritesActivated;
    Vector3 InactivePosition;
    /// <summary>
    /// Speed keeps growing by 0.5 per frame only while the rigidbody moves no faster than this.
    /// </summary>
    float MaxVelocity = 16.0f;

    // Use this for initialization
    void Start ()
    {
        SetStartVars();
    }
	
	// Update is called once per frame
	void Update ()
    {
	    if(AmountSpritesActivated > 0)   MoveSprites();
    }

    void FixedUpdate ()
    {
        // Physics only applies the direction that Update computed; inactive sprites keep their
        // parked state.
        for (int currentSpriteObject = 0; currentSpriteObject <= SpriteObjects.Count - 1; currentSpriteObject++)
        {
            if (SpritesActivated[currentSpriteObject])
                SpriteObjects[currentSpriteObject].GetComponent<Rigidbody>().velocity = MoveDirection[currentSpriteObject];
        }
    }
    
    void SetStartVars()
    {
        TreasureChestIcon = GameObject.Find("ChestIcon");
        InactivePosition = new Vector3(0, 1000, 0);
        
        int CurrentSpriteObjectsIndex = 0;
        // Each child becomes one pooled sprite, and its position in this loop is its index in
        // every list.
        foreach (Transform child in transform)
        {
            //add different varibles to lists for use

            //add object
            SpriteObjects.Add(child.gameObject);

            //add gold sprite class if this is a gold sprite
            if(SpriteObjects[CurrentSpriteObjectsIndex].GetComponent<GoldFlowSprite>() != null)
                GoldFlowSpriteClasses.Add(SpriteObjects[CurrentSpriteObjectsIndex].GetComponent<GoldFlowSprite>());
            
            //add basic bool to false
            SpritesActivated.Add(false);

            //add push count
            SpritePushed.Add(30);

            //add move direction and speed for non-active object
            MoveDirection.Add(InactivePosition);
            Speeds.Add(0.2f);
            
            CurrentSpriteObjectsIndex++;
        }

        for (int currentSpriteObject = 0; currentSpriteObject <= SpriteObjects.Count - 1; currentSpriteObject++)
        {
            SetUpSprite(SpriteObjects[currentSpriteObject], currentSpriteObject);
            // GoldFlowSpriteClasses is read by sprite index, so this relies on every child
            // carrying a GoldFlowSprite; otherwise the indices drift apart.
            GoldFlowSpriteClasses[currentSpriteObject].TargetGameObject = TreasureChestIcon;           
        }
    }

    /// <summary>
    /// Gravity off, trigger collider and frozen rotation keep the sprite moving only along the
    /// velocity this class sets, then it starts parked.
    /// </summary>
    void SetUpSprite(GameObject CurrentSprite, int CurrentSpriteIndex)
    {
        CurrentSprite.GetComponent<Rigidbody>().useGravity = false;
        CurrentSprite.GetComponent<Collider>().isTrigger = true;
        CurrentSprite.GetComponent<Rigidbody>().freezeRotation = true;

        DeactivateSprite(CurrentSprite, CurrentSpriteIndex);
    }

    /// <summary>
    /// Parks a sprite at (0,1000,0) with zero velocity and restores its push count to 30. The
    /// counter decrement is guarded, so the deactivations during setup, which run while the count
    /// is 0, cannot push it negative.
    /// </summary>
    void DeactivateSprite(GameObject CurrentSprite, int CurrentSpriteIndex)
    {
        //reset speed
        CurrentSprite.GetComponent<Rigidbody>().velocity = Vector3.zero;
        
        //set to inactive position
        CurrentSprite.transform.position = InactivePosition;

        //set bool to false
        SpritesActivated[CurrentSpriteIndex] = false;
        
        //set new speeds to class
        CurrentSprite.GetComponent<Rigidbody>().velocity = Vector3.zero;

        //set push count back to 30
        SpritePushed[CurrentSpriteIndex] = 30;

        //for counting amount of active sprites
        if (AmountSpritesActivated > 0)
            AmountSpritesActivated--;
    }

    /// <summary>
    /// Scans from index 0 and activates free sprites until AmountToRelease is reached, each with a
    /// random speed between 5 and 20. With 3 free sprites and a request for 5, only 3 fly. Because
    /// the limit is checked after each index, a request of 0 still releases the first sprite if
    /// index 0 is free.
    /// </summary>
    public void ReleaseSpriteFlow(Vector3 StartingPosition, int AmountToRelease)
    {
        int AmountActivated = 0;

        //search for x inactive sprites and release them 
        for (int currentSpriteObject = 0; currentSpriteObject <= SpriteObjects.Count - 1; currentSpriteObject++)
        {
            if (!SpritesActivated[currentSpriteObject])
            {
                //set to starting position
                SpriteObjects[currentSpriteObject].transform.position = StartingPosition;
                
                //set a random speed
                Speeds[currentSpriteObject] = UnityEngine.Random.Range(5.0f, 20.0f);
                                
                //set it to active
                SpritesActivated[currentSpriteObject] = true;

                //for counting amount of active sprites
                AmountSpritesActivated++;
                
                AmountActivated++;
            }

            if (AmountActivated >= AmountToRelease) break;
        }
    }

    /// <summary>
    /// Each frame the direction is rebuilt from the rigidbody position toward the chest icon,
    /// scaled by the sprite's speed.
    /// </summary>
    void MoveSprites()
    {
        for (int currentSpriteObject = 0; currentSpriteObject <= SpriteObjects.Count-1; currentSpriteObject++)
        {
            if (SpritesActivated[currentSpriteObject])
            {
                //new direction per frame
                MoveDirection[currentSpriteObject] = (TreasureChestIcon.transform.position - SpriteObjects[currentSpriteObject].GetComponent<Rigidbody>().position).normalized * Speeds[currentSpriteObject];
                
                //pushing direction
                if (SpritePushed[currentSpriteObject] > 0)
                {
                    Vector3 PushingDirection = new Vector3(UnityEngine.Random.Range(-1.0f, 1.0f), UnityEngine.Random.Range(-1.0f, 1.0f), 0.0f);
                    // The random push on x and y is scaled by the remaining push count, so it
                    // fades out over 30 frames. For example, a count of 30 and a random (0.5,
                    // -0.2) add (15, -6, 0).
                    Vector3 PushThisFrame = new Vector3(PushingDirection.x * SpritePushed[currentSpriteObject], PushingDirection.y * SpritePushed[currentSpriteObject], 0.0f);
                    MoveDirection[currentSpriteObject] += PushThisFrame;
                    SpritePushed[currentSpriteObject]--;
                }

                //speed incrementation
                Vector3 CurrentVelocity = SpriteObjects[currentSpriteObject].GetComponent<Rigidbody>().velocity;

                if (CurrentVelocity.magnitude <= MaxVelocity)
                {
                    Speeds[currentSpriteObject] += 0.5f;
                }

                if (GoldFlowSpriteClasses[currentSpriteObject].TimeToReset)
                {
                    DeactivateSprite(SpriteObjects[currentSpriteObject], currentSpriteObject);
                    // The flag is cleared so the sprite is not parked again on the next frame.
                    GoldFlowSpriteClasses[currentSpriteObject].TimeToReset = false;
                }
            }
        }
    }

}
