/*
 * Turns touches and, off mobile platforms, keyboard keys into weapon swings for one or two heroes,
 * and drives the matching on-screen button effects. Start enables multi-touch, stops each hero
 * colliding with its own weapon, and caches the heroes, the in-game menu and the button layout
 * chosen from the game mode and saved preferences. Each Update then sends input down one of three
 * routes: single-button touch, two-button touch, or keyboard. The two-button routes share the
 * pressed flags with the public press and release methods, which start, redirect and stop swings
 * and resize buttons. GameMaster.GM must exist before Start runs.
 */
using UnityEngine;

public class TouchControl : MonoBehaviour 
{
	public PlayerButton Player1Button;
	public PlayerButton Player2Button;

	public PlayerButton Player1ButtonLeft;
	public PlayerButton Player1ButtonRight;

	public PlayerButton Player1ButtonLeftHalf;
	public PlayerButton Player1ButtonRightHalf;

	public PlayerButton Player2ButtonLeft;
	public PlayerButton Player2ButtonRight;

	/// <summary>
	/// Scale of Player1Button captured in SetStartVars. Every button's pressed size (x0.95) and
	/// released size is derived from it, so all buttons end up sized from Player1Button's scale.
	/// </summary>
	private Vector3 PlayerButtonOriginalSize;

	private GameObject HeroObject;
	private Hero HeroScript;

	private GameObject Hero2Object;
	private Hero Hero2Script;

	private bool FirstHeroMovement = true;

	/// <summary>
	/// True when each player has their own half of the screen. It is set once in SetStartVars from
	/// the game mode and preferences.
	/// </summary>
	private bool UsingTwoPlayerControls;

	private GameObject InGameMenuObject;
	private InGameMenu InGameMenuScript;

	private int ScreenShotNumber;
	private bool RecordingFrames = false;
	private int RecordedFrames = 0;

	//Vars used for the two button controls used in one player mode
	bool P1LeftButtonPressed = false;
	/// <summary>
	/// The pressed flags hold the button state as of the previous frame.
	/// TouchHandlerTwoBttonControls compares them with this frame's touches to decide when to call
	/// the press and release methods, and each release method reads the other button's flag.
	/// </summary>
	bool P2LeftButtonPressed = false;
	bool P1RightButtonPressed = false;
	bool P2RightButtonPressed = false;
	int P1LeftButtonTouches = 0;
	int P2LeftButtonTouches = 0;
	int P1RightButtonTouches = 0;
	int P2RightButtonTouches = 0;

	/// <summary>
	/// Turns touch positions into world rays. In two-button mode the ray's origin x is compared
	/// against the buttons' world x.
	/// </summary>
	public Camera UICam;
	RaycastHit hit;
	Ray ray;

	// Use this for initialization
	void Start () 
	{
		// Lets both players, or both of one player's buttons, be held at the same time.
		Input.multiTouchEnabled = true;

		SetStartVars();

		// Each hero's layer is set to ignore the layer of its own weapon, for both heroes.
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero"), LayerMask.NameToLayer("HeroWeapon"));
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero2"), LayerMask.NameToLayer("Hero2Weapon"));
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Input is read only once the GameMaster singleton exists.
		if(GameMaster.GM)
		{
			// Phones and tablets use touch. Every other platform falls through to keyboard input,
			// and only after the game has started.
			if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				if(!GameMaster.GM.GetUsingTwoButtonControls())
				{
					TouchHandler();
				}
				else
				{
					TouchHandlerTwoBttonControls();
				}
			}
			else if(GameMaster.GM.GetGameStarted())
			{
				KeyboardTesting();
			}
		}

		if(RecordingFrames)
		{
			// Any integer modulo 1 is 0, so while recording, a numbered screenshot is written on
			// every frame.
			if(RecordedFrames%1 == 0)
			{
				Application.CaptureScreenshot("ck_screenshot" + ScreenShotNumber +".png");
				ScreenShotNumber++;
			}

			RecordedFrames++;
		}
	}

	//Called to get starting variables
	void SetStartVars()
	{
		// Heroes are found by the Player and Player2 tags in every mode, so both tagged objects
		// must be present even in a one-player game.
		HeroObject = GameObject.FindWithTag("Player");
		HeroScript = HeroObject.GetComponent<Hero>();

		Hero2Object = GameObject.FindWithTag("Player2");
		Hero2Script = Hero2Object.GetComponent<Hero>();

		PlayerButtonOriginalSize = Player1Button.transform.localScale;

		// One-player input is used for "1p", and for "vs" when the Vs1p preference is set. Any
		// other mode, including "2p", gets split two-player controls.
		if(GameMaster.GM.GetGameMode() == "1p" || (GameMaster.GM.GetGameMode() == "vs" && PlayerPrefsX.GetBool("Vs1p")))
		{
			//Check for one hand usage. Set the hero to use half the screen if enabled
			if(PlayerPrefsX.GetBool("OneHandControlsOn"))
			{
				// Replacing the references means every later press, release and keyboard call
				// animates the half-screen buttons instead.
				Player1ButtonLeft = Player1ButtonLeftHalf;
				Player1ButtonRight = Player1ButtonRightHalf;
			}

			UsingTwoPlayerControls = false;
		}
		else
		{
			UsingTwoPlayerControls = true;

			// In two-player mode, player 1 always uses the half-screen pair, leaving the other
			// half of the screen to player 2.
			Player1ButtonLeft = Player1ButtonLeftHalf;
			Player1ButtonRight = Player1ButtonRightHalf;
		}

		// An object named InGameMenu must exist. TouchHandler reads its active state for every
		// touch, and the keyboard route toggles it.
		InGameMenuObject = GameObject.Find("InGameMenu");
		InGameMenuScript = InGameMenuObject.GetComponent<InGameMenu>();
	}

	//Touch handling for the two button options when in one player
	void TouchHandlerTwoBttonControls()
	{
		// Rebuilt every frame: a flag is true when any current touch lands in that button's zone,
		// so several fingers on one zone count once.
		bool P1PressLeft = false;
		bool P1PressRight = false;
		bool P2PressLeft = false;
		bool P2PressRight = false;

		foreach (Touch touch in Input.touches)
		{
			//We don't want to pause or get occasional errors if the player swings from an area
			//that has already been checked. So we need to also include moved and stationary phases for the checks
			//This could probably be better achieved using the life time var in touch phases but this should suffice
			if(touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
			{
				// World-space ray from the UI camera. Only its origin x is used, to compare the
				// touch with a button's world x.
				ray = UICam.ScreenPointToRay(touch.position);

				if(GameMaster.GM.GetGameMode() == "1p" || (GameMaster.GM.GetGameMode() == "vs" && PlayerPrefsX.GetBool("Vs1p")))
				{

					// Only touches in the lower two thirds count, because touch y is measured from
					// the bottom. For example, on a 1920-pixel-high screen the limit is 1280, and
					// higher touches are ignored.
					if(PlayerPrefsX.GetBool("OneHandControlsOn"))
					{
						//Check for one hand usage. Set the hero to use half the screen if enabled
						if(touch.position.y < Screen.height/1.5)
						{
							//If the option for the player having the buttons in the left half is on,
							//lower the range for buttons on the left
							if(touch.position.x < Screen.width/2 && PlayerPrefsX.GetBool("OneHandControlsOnLeft"))
							{
								// Touches left of Player1ButtonLeftHalf's world x count as left,
								// and any other touch counts as right. A left-half touch counts
								// only when OneHandControlsOnLeft is set, and a touch exactly on
								// the centre line is dropped in one-hand mode.
								if(ray.origin.x < Player1ButtonLeftHalf.transform.position.x)
								{
									P1PressLeft = true;
								}
								else
								{
									P1PressRight = true;
								}
							}
							else if(touch.position.x > Screen.width/2)
							{
								// Right-half touches always count here and are split at the same
								// button's x.
								if(ray.origin.x < Player1ButtonLeftHalf.transform.position.x)
								{
									P1PressLeft = true;
								}
								else
								{
									P1PressRight = true;
								}
							}
						}
					}
					else if(touch.position.y < Screen.height/1.5)
					{
						//Take them as if they were player 1 if over halfway when not using on screen half mode
						if(touch.position.x < Screen.width/2)
						{
							// Without one-hand mode the screen centre alone decides. For example,
							// on a 1080-wide screen the centre is 540, so x 539 is left and 540 or
							// above is right.
							P1PressLeft = true;
						}
						else
						{
							P1PressRight = true;
						}
					}
				}
				else
				{
					if(touch.position.y < Screen.height/1.5)
					{
						// The left half belongs to player 1, split at Player1ButtonLeftHalf's x.
						// The right half belongs to player 2, split at Player2ButtonLeft's x.
						if(touch.position.x < Screen.width/2)
						{
							if(ray.origin.x < Player1ButtonLeftHalf.transform.position.x)
							{
								P1PressLeft = true;
							}
							else
							{
								P1PressRight = true;
							}
						}
						else
						{
							if(ray.origin.x < Player2ButtonLeft.transform.position.x)
							{
								P2PressLeft = true;
							}
							else
							{
								P2PressRight = true;
							}
						}
					}
				}
			}
		}

		//Call for P1 Buttons
		if(P1PressLeft && !P1LeftButtonPressed || P1PressLeft && !P1RightButtonPressed && P1LeftButtonPressed) 
		{
			// && binds before ||. So the press runs when the zone is newly held, and again every
			// frame it stays held while the other button is not pressed; with both held, no call
			// repeats. A zone no longer held is released, which covers touches that ended this
			// frame, since only the Began, Moved and Stationary phases set the zones.
			P1LeftButtonPress();
		}
		else if (!P1PressLeft && P1LeftButtonPressed)
		{
			P1LeftButtonUp();
		}

		if(P1PressRight && !P1RightButtonPressed || P1PressRight && !P1LeftButtonPressed && P1RightButtonPressed) 
		{
			// The right zone follows the same rule, with the left flag in place of the right.
			P1RightButtonPress();
		}
		else if (!P1PressRight && P1RightButtonPressed)
		{
			P1RightButtonUp();
		}

		//Call for P2 Buttons
		if(P2PressLeft && !P2LeftButtonPressed || P2PressLeft && !P2RightButtonPressed && P2LeftButtonPressed) 
		{
			// Touch sets player 2 zones only in split two-player mode, so in one-player mode these
			// calls never run.
			P2LeftButtonPress();
		}
		else if (!P2PressLeft && P2LeftButtonPressed)
		{
			P2LeftButtonUp();
		}

		if(P2PressRight && !P2RightButtonPressed || P2PressRight && !P2LeftButtonPressed && P2RightButtonPressed) 
		{
			P2RightButtonPress();
		}
		else if (!P2PressRight && P2RightButtonPressed)
		{
			P2RightButtonUp();
		}
	}

	//Touch input/check being used.
	void TouchHandler()
	{
		// Single-button touch: each touch is handled on its own, and nothing happens while the
		// in-game menu is open.
		foreach (Touch touch in Input.touches)
		{
			if(!InGameMenuScript.GetInGameMenuActive())
			{
				if(!GameMaster.GM.GetGameSupposedToBePaused())
				{
					//Normal touch controls for screen halves
					if(!UsingTwoPlayerControls)
					{
						// One-player: any touch starts player 1's swing when it begins. When it
						// ends, the swing direction, sprite direction and button rotation are each
						// switched as the swing stops, ready for the next touch.
						if(!HeroScript.GetIsDead())
						{
							if(touch.phase == TouchPhase.Began && !GameMaster.GM.GetGameSupposedToBePaused())
							{
								HeroScript.GetWeaponWieldedByHeroScript().StartSwinging();
								Player1Button.StartRotating();
								Player1Button.PressedFXOn();
							}

							if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
							{
								HeroScript.GetWeaponWieldedByHeroScript().ChangeSwingDirection();
								HeroScript.SwitchSpriteDirection();
								HeroScript.GetWeaponWieldedByHeroScript().StopSwinging();
								Player1Button.StopRotating();
								Player1Button.PressedFXOff();
								Player1Button.SwitchRotationDirection();
							}
						}
					}	
					else
					{
						// Two-player: the side is chosen per touch from the pixel width of this
						// object's own Camera. A touch exactly at the centre drives neither hero,
						// and a dead hero's side is ignored.
						if (touch.position.x < GetComponent<Camera>().pixelWidth / 2 && !HeroScript.GetIsDead())
						{
							if(touch.phase == TouchPhase.Began && !GameMaster.GM.GetGameSupposedToBePaused())
							{
								HeroScript.GetWeaponWieldedByHeroScript().StartSwinging();
								Player1Button.StartRotating();
								Player1Button.PressedFXOn();
							}
							
							if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
							{
								HeroScript.GetWeaponWieldedByHeroScript().ChangeSwingDirection();
								HeroScript.SwitchSpriteDirection();
								HeroScript.GetWeaponWieldedByHeroScript().StopSwinging();
								Player1Button.StopRotating();
								Player1Button.PressedFXOff();
								Player1Button.SwitchRotationDirection();
							}
						}
						else if(touch.position.x > GetComponent<Camera>().pixelWidth / 2 && !Hero2Script.GetIsDead())
						{
							if(touch.phase == TouchPhase.Began && !GameMaster.GM.GetGameSupposedToBePaused())
							{
								Hero2Script.GetWeaponWieldedByHeroScript().StartSwinging();
								Player2Button.StartRotating();
								Player2Button.PressedFXOn();
							}
							
							if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
							{
								Hero2Script.GetWeaponWieldedByHeroScript().ChangeSwingDirection();
								Hero2Script.SwitchSpriteDirection();
								Hero2Script.GetWeaponWieldedByHeroScript().StopSwinging();
								Player2Button.StopRotating();
								Player2Button.PressedFXOff();
								Player2Button.SwitchRotationDirection();
							}
						}
					}
				}
				else
				{
					//If the game is paused, it means its use is in the tweak menu. Stop the weapons from swinging if they are swinging
					//This is done because the play can have a finger on the screen when pausing but never trigger the release finger event
					//Resulting in them wanting to spin the second they leave the pause menu
					if(HeroScript.GetWeaponWieldedByHeroScript().GetIsSwinging())
					{
						// This runs once for each current touch while paused, so swings are
						// stopped only while a finger is on the screen.
						HeroScript.GetWeaponWieldedByHeroScript().StopSwinging();
					}
					
					if(Hero2Script.GetWeaponWieldedByHeroScript().GetIsSwinging())
					{
						Hero2Script.GetWeaponWieldedByHeroScript().StopSwinging();
					}
				}
			}
		}
	}


	//TWO BUTTON CONTROL TOUCH STUFF
	public void P1LeftButtonPress()
	{
		// Does nothing while paused, leaving the pressed flag unchanged. The direction and sprite
		// are switched only when the multiplier is below zero; P1RightButtonPress switches only
		// when it is above zero, and both leave a zero multiplier as it is.
		if(!GameMaster.GM.GetGameSupposedToBePaused())
		{
			if(HeroScript.GetWeaponWieldedByHeroScript().GetAngVelDirectionMultiplier() < 0)
			{
				HeroScript.GetWeaponWieldedByHeroScript().ChangeSwingDirection();
				HeroScript.SwitchSpriteDirection();
			}

			HeroScript.GetWeaponWieldedByHeroScript().StartSwinging();
			Player1ButtonLeft.StartRotating();
			Player1ButtonLeft.PressedFXOn();

			// Shrinks the button to 95% of the shared original scale as press feedback; for
			// example, a scale of 1.0 becomes 0.95. The release restores it.
			Player1ButtonLeft.transform.localScale = PlayerButtonOriginalSize * 0.95f;

			// Read by TouchHandlerTwoBttonControls on the next frame and by P1RightButtonUp, which
			// uses it to decide whether the swing continues.
			P1LeftButtonPressed = true;

		}
	}

	/// <summary>
	/// Mirror of P1LeftButtonPress for the right button.
	/// </summary>
	public void P1RightButtonPress()
	{
		if(!GameMaster.GM.GetGameSupposedToBePaused())
		{
			if(HeroScript.GetWeaponWieldedByHeroScript().GetAngVelDirectionMultiplier() > 0)
			{
				HeroScript.GetWeaponWieldedByHeroScript().ChangeSwingDirection();
				HeroScript.SwitchSpriteDirection();
			}

			HeroScript.GetWeaponWieldedByHeroScript().StartSwinging();
			Player1ButtonRight.StartRotating();
			Player1ButtonRight.PressedFXOn();

			Player1ButtonRight.transform.localScale = PlayerButtonOriginalSize * 0.95f;

			P1RightButtonPressed = true;
		}
	}

	public void P1LeftButtonUp()
	{
		// While paused the release is skipped, so the flag stays set and the button stays shrunk.
		// The first frame after unpausing that finds the zone released then calls this again.
		if(!GameMaster.GM.GetGameSupposedToBePaused())
		{
			//Check to see if the button intended for swinging in the direction isn't being held down.
			//If they aren't holding that button or the other one, stop swinging, if they are holding the button
			//for the other direction we want them to keep swinging for that direction
			if(!P1RightButtonPressed)
			{
				HeroScript.GetWeaponWieldedByHeroScript().StopSwinging();
			}

			// The visual reset and the flag clear happen even when the swing continues for the
			// other button.
			Player1ButtonLeft.transform.localScale = PlayerButtonOriginalSize;
			Player1ButtonLeft.StopRotating();
			Player1ButtonLeft.PressedFXOff();
			P1LeftButtonPressed = false;
		}
	}

	public void P1RightButtonUp()
	{
		if(!GameMaster.GM.GetGameSupposedToBePaused())
		{
			if(!P1LeftButtonPressed)
			{
				HeroScript.GetWeaponWieldedByHeroScript().StopSwinging();
			}

			Player1ButtonRight.transform.localScale = PlayerButtonOriginalSize;
			Player1ButtonRight.StopRotating();
			Player1ButtonRight.PressedFXOff();
			P1RightButtonPressed = false;
		}
	}

	/// <summary>
	/// The player 2 methods use Hero2Script and the Player2 buttons, with the same rules as player
	/// 1.
	/// </summary>
	public void P2LeftButtonPress()
	{
		if(!GameMaster.GM.GetGameSupposedToBePaused())
		{
			if(Hero2Script.GetWeaponWieldedByHeroScript().GetAngVelDirectionMultiplier() < 0)
			{
				Hero2Script.GetWeaponWieldedByHeroScript().ChangeSwingDirection();
				Hero2Script.SwitchSpriteDirection();
			}

			Hero2Script.GetWeaponWieldedByHeroScript().StartSwinging();
			Player2ButtonLeft.StartRotating();
			Player2ButtonLeft.PressedFXOn();

			Player2ButtonLeft.transform.localScale = PlayerButtonOriginalSize * 0.95f;

			P2LeftButtonPressed = true;
		}
	}
	
	public void P2RightButtonPress()
	{
		if(!GameMaster.GM.GetGameSupposedToBePaused())
		{
			if(Hero2Script.GetWeaponWieldedByHeroScript().GetAngVelDirectionMultiplier() > 0)
			{
				Hero2Script.GetWeaponWieldedByHeroScript().ChangeSwingDirection();
				Hero2Script.SwitchSpriteDirection();
			}

			Hero2Script.GetWeaponWieldedByHeroScript().StartSwinging();
			Player2ButtonRight.StartRotating();
			Player2ButtonRight.PressedFXOn();

			Player2ButtonRight.transform.localScale = PlayerButtonOriginalSize * 0.95f;

			P2RightButtonPressed = true;
		}
	}

	public void P2LeftButtonUp()
	{
		if(!GameMaster.GM.GetGameSupposedToBePaused())
		{
			if(!P2RightButtonPressed)
			{
				Hero2Script.GetWeaponWieldedByHeroScript().StopSwinging();
			}

			Player2ButtonLeft.transform.localScale = PlayerButtonOriginalSize;
			Player2ButtonLeft.StopRotating();
			Player2ButtonLeft.PressedFXOff();
			P2LeftButtonPressed = false;
		}
	}
	
	public void P2RightButtonUp()
	{
		if(!GameMaster.GM.GetGameSupposedToBePaused())
		{
			if(!P2LeftButtonPressed)
			{
				Hero2Script.GetWeaponWieldedByHeroScript().StopSwinging();
			}
			
			Player2ButtonRight.transform.localScale = PlayerButtonOriginalSize;
			Player2ButtonRight.StopRotating();
			Player2ButtonRight.PressedFXOff();
			P2RightButtonPressed = false;
		}
	}


	//Test controls that use the keyboard for testing
	void KeyboardTesting()
	{
		//For two button control options
		if(GameMaster.GM.GetUsingTwoButtonControls())
		{	
			//Keyboard controls for two button mode
			if(Input.GetButtonDown("Swing Left (Player 1)") && !HeroScript.GetIsDead() && !GameMaster.GM.GetGameSupposedToBePaused())
			{
				// Keyboard copy of P1LeftButtonPress, driven by named Input Manager buttons.
				// Unlike the touch methods, it also requires a living hero.
				if(HeroScript.GetWeaponWieldedByHeroScript().GetAngVelDirectionMultiplier() < 0)
				{
					HeroScript.GetWeaponWieldedByHeroScript().ChangeSwingDirection();
					HeroScript.SwitchSpriteDirection();
				}
				
				HeroScript.GetWeaponWieldedByHeroScript().StartSwinging();
				Player1ButtonLeft.StartRotating();
				Player1ButtonLeft.PressedFXOn();
				Player1ButtonLeft.transform.localScale = PlayerButtonOriginalSize * 0.95f;
				
				P1LeftButtonPressed = true;
				
			}
			
			if(Input.GetButtonDown("Swing Right (Player 1)") && !HeroScript.GetIsDead() && !GameMaster.GM.GetGameSupposedToBePaused())
			{
				if(HeroScript.GetWeaponWieldedByHeroScript().GetAngVelDirectionMultiplier() > 0)
				{
					HeroScript.GetWeaponWieldedByHeroScript().ChangeSwingDirection();
					HeroScript.SwitchSpriteDirection();
				}
				
				HeroScript.GetWeaponWieldedByHeroScript().StartSwinging();
				Player1ButtonRight.StartRotating();
				Player1ButtonRight.PressedFXOn();
				
				Player1ButtonRight.transform.localScale = PlayerButtonOriginalSize * 0.95f;
				
				P1RightButtonPressed = true;
			}
			
			// The release is also skipped for a dead hero or while paused, so a key lifted then
			// leaves the flag set and the button shrunk.
			if(Input.GetButtonUp("Swing Left (Player 1)") && !HeroScript.GetIsDead() && !GameMaster.GM.GetGameSupposedToBePaused())
			{
				//Check to see if the button intended for swinging in the direction isn't being held down.
				//If they aren't holding that button or the other one, stop swinging, if they are holding the button
				//for the other direction we want them to keep swinging for that direction
				if(!P1RightButtonPressed)
				{
					HeroScript.GetWeaponWieldedByHeroScript().StopSwinging();
				}
				
				Player1ButtonLeft.transform.localScale = PlayerButtonOriginalSize;
				Player1ButtonLeft.StopRotating();
				Player1ButtonLeft.PressedFXOff();
				P1LeftButtonPressed = false;
			}
			
			if(Input.GetButtonUp("Swing Right (Player 1)") && !HeroScript.GetIsDead() && !GameMaster.GM.GetGameSupposedToBePaused())
			{
				if(!P1LeftButtonPressed)
				{
					HeroScript.GetWeaponWieldedByHeroScript().StopSwinging();
				}
				
				Player1ButtonRight.transform.localScale = PlayerButtonOriginalSize;
				Player1ButtonRight.StopRotating();
				Player1ButtonRight.PressedFXOff();
				P1RightButtonPressed = false;
			}
			
			// Player 2 keys are read only in split two-player mode.
			if(UsingTwoPlayerControls)
			{
				if(Input.GetButtonDown("Swing Left (Player 2)") && !Hero2Script.GetIsDead() && !GameMaster.GM.GetGameSupposedToBePaused())
				{
					if(Hero2Script.GetWeaponWieldedByHeroScript().GetAngVelDirectionMultiplier() < 0)
					{
						Hero2Script.GetWeaponWieldedByHeroScript().ChangeSwingDirection();
						Hero2Script.SwitchSpriteDirection();
					}
					
					Hero2Script.GetWeaponWieldedByHeroScript().StartSwinging();
					Player2ButtonLeft.StartRotating();
					Player2ButtonLeft.PressedFXOn();
					Player2ButtonLeft.transform.localScale = PlayerButtonOriginalSize * 0.95f;
					
					P2LeftButtonPressed = true;
					
				}
				
				if(Input.GetButtonDown("Swing Right (Player 2)") && !Hero2Script.GetIsDead() && !GameMaster.GM.GetGameSupposedToBePaused())
				{
					if(Hero2Script.GetWeaponWieldedByHeroScript().GetAngVelDirectionMultiplier() > 0)
					{
						Hero2Script.GetWeaponWieldedByHeroScript().ChangeSwingDirection();
						Hero2Script.SwitchSpriteDirection();
					}
					
					Hero2Script.GetWeaponWieldedByHeroScript().StartSwinging();
					Player2ButtonRight.StartRotating();
					Player2ButtonRight.PressedFXOn();
					Player2ButtonRight.transform.localScale = PlayerButtonOriginalSize * 0.95f;
					
					P2RightButtonPressed = true;
				}
				
				if(Input.GetButtonUp("Swing Left (Player 2)") && !Hero2Script.GetIsDead() && !GameMaster.GM.GetGameSupposedToBePaused())
				{
					if(!P2RightButtonPressed)
					{
						Hero2Script.GetWeaponWieldedByHeroScript().StopSwinging();
					}
					
					Player2ButtonLeft.transform.localScale = PlayerButtonOriginalSize;
					Player2ButtonLeft.StopRotating();
					Player2ButtonLeft.PressedFXOff();
					P2LeftButtonPressed = false;
				}
				
				if(Input.GetButtonUp("Swing Right (Player 2)") && !Hero2Script.GetIsDead() && !GameMaster.GM.GetGameSupposedToBePaused())
				{
					if(!P2LeftButtonPressed)
					{
						Hero2Script.GetWeaponWieldedByHeroScript().StopSwinging();
					}
					
					Player2ButtonRight.transform.localScale = PlayerButtonOriginalSize;
					Player2ButtonRight.StopRotating();
					Player2ButtonRight.PressedFXOff();
					P2RightButtonPressed = false;
				}
			}
		}
		else if(!GameMaster.GM.GetGameSupposedToBePaused())
		{
			//Keyboard controls for single control buttons for solo play mode
			if(Input.GetKeyDown(KeyCode.Z) && !HeroScript.GetIsDead() && !GameMaster.GM.GetGameSupposedToBePaused())
			{
				// Single-button keyboard mode uses Z for player 1 and Up Arrow for player 2.
				// Release switches swing direction, sprite and button rotation, as in
				// TouchHandler.
				HeroScript.GetWeaponWieldedByHeroScript().StartSwinging();
				Player1Button.StartRotating();
				Player1Button.PressedFXOn();
				Player1Button.transform.localScale = PlayerButtonOriginalSize * 0.95f;
			}
			
			if(Input.GetKeyUp(KeyCode.Z) && !HeroScript.GetIsDead())
			{
				HeroScript.GetWeaponWieldedByHeroScript().ChangeSwingDirection();
				HeroScript.SwitchSpriteDirection();
				HeroScript.GetWeaponWieldedByHeroScript().StopSwinging();
				Player1Button.StopRotating();
				Player1Button.PressedFXOff();
				Player1Button.SwitchRotationDirection();
				Player1Button.transform.localScale = PlayerButtonOriginalSize;
			}
			
			// Player 2 keys work in "vs" or "2p" mode, including "vs" with one-player controls.
			if(GameMaster.GM.GetGameMode() == "vs" || GameMaster.GM.GetGameMode() == "2p")
			{
				if(Input.GetKeyDown(KeyCode.UpArrow) && !Hero2Script.GetIsDead() && !GameMaster.GM.GetGameSupposedToBePaused())
				{
					Hero2Script.GetWeaponWieldedByHeroScript().StartSwinging();
					Player2Button.StartRotating();
					Player2Button.PressedFXOn();
					Player2Button.transform.localScale = PlayerButtonOriginalSize * 0.95f;
				}
				
				if(Input.GetKeyUp(KeyCode.UpArrow) && !Hero2Script.GetIsDead())
				{
					Hero2Script.GetWeaponWieldedByHeroScript().ChangeSwingDirection();
					Hero2Script.SwitchSpriteDirection();
					Hero2Script.GetWeaponWieldedByHeroScript().StopSwinging();
					Player2Button.StopRotating();
					Player2Button.PressedFXOff();
					Player2Button.SwitchRotationDirection();
					Player2Button.transform.localScale = PlayerButtonOriginalSize;
				}
			}
		}
		
		// Pause toggles the in-game menu in either control mode, but only once the game has
		// started.
		if(Input.GetButtonDown("Pause Game") && GameMaster.GM.GetGameStarted())
		{
			InGameMenuScript.OpenOrCloseInGameMenu();
		}
	}
}
