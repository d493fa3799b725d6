/*
 * Runs the front-end menu as a state machine in two passes: Update hit-tests the first touch
 * against screen-pixel rectangles laid out in Start, and OnGUI draws the background for the
 * current state plus button images cut from the same texture atlas. Choosing a game or pressing
 * back does not act at once. It sets a sub-state and a half-second timer, so OnGUI can show the
 * pressed button image until the timer runs out and the state changes. Pressing start on a game
 * screen loads that game's level when its timer ends.
 */
using UnityEngine;

public class Menu_Main : MonoBehaviour {
	/// <summary>
	/// Seconds between a choice and its effect, while the pressed-button art is shown.
	/// </summary>
	private const float timedelay = 0.5f;
	
	/// <summary>
	/// Each game has a plain screen and an "I" screen that only swaps the background.
	/// SpotJumpInvalid is shown in place of SpotJump when validPhone is false.
	/// </summary>
	public enum MenuState {
		Splash,
		Main,
		About,
		ObstacleCourse,
		ObstacleCourseI,
		PugilStick,
		PugilStickI,
		SpotJump,
		SpotJumpI,
		SpotJumpInvalid
	};
	
	/// <summary>
	/// None means input is accepted. Every other value is a pending choice that Update counts down
	/// with menuSubTimer and OnGUI draws as a pressed button.
	/// </summary>
	public enum MenuSubState {
		None,
		BackChosen,
		StartChosen,
		OCChosen,
		PSChosen,
		SJChosen
	};
	
	/// <summary>
	/// Hit-test rectangles in screen pixels, all computed in Start from the screen size.
	/// mainMenuPos is set but not read by the code shown.
	/// </summary>
	private Rect mainMenuPos = new Rect();
	private Rect mainMenuButtonObs = new Rect();
	private Rect mainMenuButtonPug = new Rect();
	private Rect mainMenuButtonSpot = new Rect();
	private Rect mainMenuButtonAbout = new Rect();
	private Rect commonMenuButtonBack = new Rect();
	private Rect commonMenuButtonPlay = new Rect();
	private Rect commonScreenFull = new Rect();
	private Rect oCInstructions = new Rect();
	private Rect pSInstructions = new Rect();
	private Rect sJInstructions = new Rect();
	private Rect splashButtonContinue = new Rect();
	
	 MenuSubState mSubState;
	 MenuState mState;
	private float menuSubTimer;
	
	// Public Variables
	public Texture2D mainMenuBG;
	public Texture2D aboutGame;
	public Texture2D obstacleMenuBG;
	public Texture2D obstacleMenuIBG;
	public Texture2D pugilMenuBG;
	public Texture2D pugilMenuIBG;
	public Texture2D spotMenuBG;
	public Texture2D spotMenuIBG;
	public Texture2D spotMenuInvalid;
	public Texture2D aboutRangers;
	public AudioClip button_select;
	public AudioClip button_back;
	
	private bool validPhone;
	
	// HACK
	public bool androidOverride = true;
	/// <summary>
	/// Compared against iPhoneSettings.model in Start. A match clears validPhone unless
	/// androidOverride is set.
	/// </summary>
	private string[] invalidDevices = { "HTC Nexus One", "HTC Your Mom" };
	
	// Java Stuff!
	[System.Runtime.InteropServices.DllImport("libjavabridge")]
	private static extern void launchOpenFeint();

	public void Start () {
		// Time.timeScale is global and persists across level loads, so this undoes any pause left
		// over from a previous scene.
		Time.timeScale = 1.0f; // BE SURE TO RESET
		mState = MenuState.Main;
		mSubState = MenuSubState.None;
		mainMenuPos.x = 0.0f;
		mainMenuPos.y = 0.0f;
		mainMenuPos.width = MobileHelper.GetAdjustedImageWidth();
		mainMenuPos.height = MobileHelper.GetAdjustedImageHeight();

		// Common buttons
		commonMenuButtonBack.x = 0.0f;
		// Bottom-left box one sixth of the width and one quarter of the height. On 960x640 that is
		// x 0, y 480, 160x160. The play box mirrors it at x 800.
		commonMenuButtonBack.y = Screen.height - (Screen.height / 4);
		commonMenuButtonBack.width = Screen.width / 6;
		commonMenuButtonBack.height = Screen.height / 4;

		commonMenuButtonPlay.x = Screen.width - (Screen.width / 6);
		commonMenuButtonPlay.y = Screen.height - (Screen.height / 4);
		commonMenuButtonPlay.width = Screen.width / 6;
		commonMenuButtonPlay.height = Screen.height / 4;
		
		// Full screen
		commonScreenFull.x = 1;
		commonScreenFull.y = 1;
		commonScreenFull.width = Screen.width-2;
		commonScreenFull.height = Screen.height-2;
		
		// Instructions
		oCInstructions.x = (Screen.width/2) - (Screen.width/12);
		oCInstructions.y = (Screen.height/2);
		oCInstructions.width = Screen.width/3;
		oCInstructions.height = Screen.height/5;
		
		pSInstructions.x = (Screen.width/8);
		pSInstructions.y = (Screen.height/2) - (Screen.height/16);
		pSInstructions.width = Screen.width/3;
		pSInstructions.height = Screen.height/5;
		
		sJInstructions.x = (Screen.width/2);
		sJInstructions.y = (Screen.height/2) - (Screen.width/32);
		sJInstructions.width = Screen.width/3;
		sJInstructions.height = Screen.height/5;

		// Main Menu Buttons
		mainMenuButtonObs.x = Screen.width / 2;
		mainMenuButtonObs.y = Screen.height * 3 / 16;
		mainMenuButtonObs.width = Screen.width - mainMenuButtonObs.x;
		mainMenuButtonObs.height = Screen.height * 3 / 16;

		mainMenuButtonPug.x = Screen.width / 2;
		mainMenuButtonPug.y = Screen.height * 3 / 8;
		mainMenuButtonPug.width = Screen.width - mainMenuButtonPug.x;
		mainMenuButtonPug.height = Screen.height * 5 / 32;
		
		mainMenuButtonSpot.x = Screen.width / 2;
		mainMenuButtonSpot.y = Screen.height * 17 / 32;
		mainMenuButtonSpot.width = Screen.width - mainMenuButtonSpot.x;
		mainMenuButtonSpot.height = Screen.height * 3 / 16;
		
		mainMenuButtonAbout.x = Screen.width - (Screen.width/8);
		mainMenuButtonAbout.y = 0.0f;
		mainMenuButtonAbout.width = (Screen.width/8);
		mainMenuButtonAbout.height = (Screen.height/8);
		
		// Splash
		splashButtonContinue.x = Screen.width - (Screen.width / 4);
		splashButtonContinue.y = Screen.height - (Screen.height / 4);
		splashButtonContinue.width = Screen.width / 4;
		splashButtonContinue.height = Screen.height / 4;
		
		// androidOverride is checked last, so when it is true every device is treated as valid
		// whatever the model check found.
		validPhone = true;
		foreach(string s in invalidDevices) {
			if (iPhoneSettings.model == s) {
				validPhone = false;
			}
		}
		if (androidOverride) {
			validPhone = true;
		}
	}
	
	public void Update () {
		// Check Input
		Vector2 touch = MobileHelper.GetFirstTouchPosition();
		
		// The checks inside each state are separate ifs, not else-ifs. One touch is tested against
		// every button of the current state, and a later match overwrites an earlier one.
		switch (mState) {
		case MenuState.Splash:
			if (mSubState == MenuSubState.None) {
				// Check for choices
				if (splashButtonContinue.Contains(touch)) {
					audio.PlayOneShot(button_select);
					mState = MenuState.Main;
				}
			}
			break;
			
		case MenuState.Main:

			// Process any input
			if (mSubState == MenuSubState.None) {
				// Check for choices
	            if (mainMenuButtonObs.Contains(touch)) {
					audio.clip = button_select;
					audio.Play();	
					mSubState = MenuSubState.OCChosen;
					menuSubTimer = timedelay;
	            }
				
				if (mainMenuButtonPug.Contains(touch)) {
					audio.PlayOneShot(button_select);
					mSubState = MenuSubState.PSChosen;
					menuSubTimer = timedelay;
	            }
				
				if (mainMenuButtonSpot.Contains(touch)) {
					audio.PlayOneShot(button_select);
					mSubState = MenuSubState.SJChosen;
					menuSubTimer = timedelay;
	            }
				
				if (commonMenuButtonPlay.Contains(touch)) {
					audio.PlayOneShot(button_select);
					// Calls the native function imported from libjavabridge and leaves the menu
					// state unchanged.
					launchOpenFeint();
				}
				
				if (commonMenuButtonBack.Contains(touch)) {
					audio.PlayOneShot(button_back);
					mState = MenuState.Splash;
					mSubState = MenuSubState.None;
				}
				
				if (mainMenuButtonAbout.Contains(touch)) {
					audio.PlayOneShot(button_select);
					mState = MenuState.About;
					mSubState = MenuSubState.None;
				}
			} else if (mSubState == MenuSubState.OCChosen) {
				menuSubTimer -= Time.deltaTime;
				if (menuSubTimer <= 0.0f){
					menuSubTimer = 0.0f;
					mState = MenuState.ObstacleCourse;
					mSubState = MenuSubState.None;
				}
			} else if (mSubState == MenuSubState.PSChosen) {
				menuSubTimer -= Time.deltaTime;
				if (menuSubTimer <= 0.0f){
					menuSubTimer = 0.0f;
					mState = MenuState.PugilStick;
					mSubState = MenuSubState.None;
				}
			} else if (mSubState == MenuSubState.SJChosen) {
				menuSubTimer -= Time.deltaTime;
				if (menuSubTimer <= 0.0f){
					menuSubTimer = 0.0f;
					// This is the only path into SpotJumpInvalid.
					if (validPhone == false) {
						mState = MenuState.SpotJumpInvalid;
					} else {
						mState = MenuState.SpotJump;
					}
					mSubState = MenuSubState.None;
				}
			}
			break;
			
		case MenuState.About:
			
			// Process any input
			if (mSubState == MenuSubState.None) {
				// Check for choices
	           	if (commonScreenFull.Contains(touch)) {
					audio.PlayOneShot(button_back);
					mState = MenuState.Main;
	            }
			}
			break;
			
		// The three game screens and their instruction variants share back and start handling. An
		// instructions touch only works from the plain screen, so an "I" screen cannot switch
		// again.
		case MenuState.ObstacleCourse:
		case MenuState.ObstacleCourseI:
		case MenuState.PugilStick:
		case MenuState.PugilStickI:
		case MenuState.SpotJump:
		case MenuState.SpotJumpI:
			
			// Process any input
			if (mSubState == MenuSubState.None) {
				// Check for choices
				if (commonMenuButtonBack.Contains(touch)) {
					audio.PlayOneShot(button_back);
					mSubState = MenuSubState.BackChosen;
					menuSubTimer = timedelay;
	            }
				
				if (commonMenuButtonPlay.Contains(touch)) {
					audio.PlayOneShot(button_select);
					mSubState = MenuSubState.StartChosen;
					menuSubTimer = timedelay;
				}
				
				if ((mState == MenuState.ObstacleCourse) && oCInstructions.Contains(touch)) {
					audio.PlayOneShot(button_select);
					mState = MenuState.ObstacleCourseI;
				}
				
				if ((mState == MenuState.PugilStick) && pSInstructions.Contains(touch)) {
					audio.PlayOneShot(button_select);
					mState = MenuState.PugilStickI;
				}
				
				if ((mState == MenuState.SpotJump) && sJInstructions.Contains(touch)) {
					audio.PlayOneShot(button_select);
					mState = MenuState.SpotJumpI;
				}
	    	} else if (mSubState == MenuSubState.BackChosen) {
				menuSubTimer -= Time.deltaTime;
				if (menuSubTimer <= 0.0f){
					menuSubTimer = 0.0f;
					mState = MenuState.Main;
					mSubState = MenuSubState.None;
				}
			} else if (mSubState == MenuSubState.StartChosen) {
				menuSubTimer -= Time.deltaTime;
				if (menuSubTimer <= 0.0f){
					// The timer is not reset here because the level load ends this menu. Any state
					// outside the PugilStick and ObstacleCourse pairs loads SpotJump.
					if ((mState == MenuState.PugilStick) || (mState == MenuState.PugilStickI)) {
						Application.LoadLevel("PugilStick");
					} else if ((mState == MenuState.ObstacleCourse) || (mState == MenuState.ObstacleCourseI)) {
						Application.LoadLevel("ObstacleCourse");
					} else {
						Application.LoadLevel("SpotJump");
					}
				}
			}
			break;
			
		// The invalid-device screen offers only back, which returns to Main after the same delay.
		case MenuState.SpotJumpInvalid:
			// Process any input
			if (mSubState == MenuSubState.None) {
				// Check for choices
				if (commonMenuButtonBack.Contains(touch)) {
					audio.PlayOneShot(button_back);
					mSubState = MenuSubState.BackChosen;
					menuSubTimer = timedelay;
	            }
			} else if (mSubState == MenuSubState.BackChosen) {
				menuSubTimer -= Time.deltaTime;
				if (menuSubTimer <= 0.0f){
					menuSubTimer = 0.0f;
					mState = MenuState.Main;
					mSubState = MenuSubState.None;
				}
			}
			break;
		}
	}

	//-//
	//Function Name - OnGUI
	//Description - General drawing operations
	public void OnGUI () {
		
		// Main Menu
		switch(mState) {
		
		// Five full-screen backgrounds are drawn in order, each over the one before, with
		// aboutRangers last.
		case MenuState.Splash:
			// Draw state
			if (Event.current.type == EventType.Repaint) {
			 	// OnGUI runs for several event types per frame, so drawing only during Repaint
			 	// keeps textures from being drawn outside the repaint pass.
			 	Graphics.DrawTexture(new Rect(0,0,Screen.width,Screen.height),obstacleMenuBG,ToUVRect(new Rect(0.0f,384.0f,960.0f,640.0f)),0,0,0,0);
				Graphics.DrawTexture(new Rect(0,0,Screen.width,Screen.height),spotMenuBG,ToUVRect(new Rect(0.0f,384.0f,960.0f,640.0f)),0,0,0,0);
				Graphics.DrawTexture(new Rect(0,0,Screen.width,Screen.height),pugilMenuBG,ToUVRect(new Rect(0.0f,384.0f,960.0f,640.0f)),0,0,0,0);	
			 	Graphics.DrawTexture(new Rect(0,0,Screen.width,Screen.height),mainMenuBG,ToUVRect(new Rect(0.0f,384.0f,960.0f,640.0f)),0,0,0,0);
				Graphics.DrawTexture(new Rect(0,0,Screen.width,Screen.height),aboutRangers,ToUVRect(new Rect(0.0f,384.0f,960.0f,640.0f)),0,0,0,0);
			}
			break;
		
		case MenuState.Main:
			// Draw state
			if (Event.current.type == EventType.Repaint) {
			 	// ToUVRect turns the 960x640 region starting at atlas row 384 into UV 0, 0.375,
			 	// 0.9375, 0.625. Every background uses this same region.
			 	Graphics.DrawTexture(new Rect(0,0,Screen.width,Screen.height),mainMenuBG,ToUVRect(new Rect(0.0f,384.0f,960.0f,640.0f)),0,0,0,0);
				
				// Each game button is drawn from atlas column 22 when idle and from column 451
				// when it is the pending choice, so exactly one of each pair draws.
				if ((mSubState == MenuSubState.None) || (mSubState == MenuSubState.PSChosen) || (mSubState == MenuSubState.SJChosen)) {
					PartialDraw(mainMenuBG,554,181,22,775,403,55);
				}

				if (mSubState == MenuSubState.OCChosen) {
					PartialDraw(mainMenuBG,554,181,451,775,403,53);
				}
				
				if ((mSubState == MenuSubState.None) || (mSubState == MenuSubState.OCChosen) || (mSubState == MenuSubState.SJChosen)) {
					PartialDraw(mainMenuBG,554,266,22,847,403,53);
				}

				if (mSubState == MenuSubState.PSChosen) {
					PartialDraw(mainMenuBG,554,266,451,847,403,53);
				}
				
				if ((mSubState == MenuSubState.None) || (mSubState == MenuSubState.OCChosen) || (mSubState == MenuSubState.PSChosen)) {
					PartialDraw(mainMenuBG,555,352,22,915,403,53);
				}

				if (mSubState == MenuSubState.SJChosen) {
					PartialDraw(mainMenuBG,555,352,451,915,403,53);
				}
				
			}
			break;
			
		case MenuState.About:
			// Draw state
			if (Event.current.type == EventType.Repaint) {
			 	Graphics.DrawTexture(new Rect(0,0,Screen.width,Screen.height),aboutGame,ToUVRect(new Rect(0.0f,384.0f,960.0f,640.0f)),0,0,0,0);
			}	
			break;
		
		case MenuState.ObstacleCourse:
		case MenuState.ObstacleCourseI:
			// Draw state
			if (Event.current.type == EventType.Repaint) {
				if (mState == MenuState.ObstacleCourse) {
			 		Graphics.DrawTexture(new Rect(0,0,Screen.width,Screen.height),obstacleMenuBG,ToUVRect(new Rect(0.0f,384.0f,960.0f,640.0f)),0,0,0,0);
				} else {
					Graphics.DrawTexture(new Rect(0,0,Screen.width,Screen.height),obstacleMenuIBG,ToUVRect(new Rect(0.0f,384.0f,960.0f,640.0f)),0,0,0,0);
				}
				
				// Back Button
				if ((mSubState == MenuSubState.None) || (mSubState == MenuSubState.StartChosen)) {
					PartialDraw(obstacleMenuBG,10,540,16,720,143,48);
				}

				if (mSubState == MenuSubState.BackChosen) {
					PartialDraw(obstacleMenuBG,10,540,16,776,143,48);
				}

				// Play Button
				if ((mSubState == MenuSubState.None) || (mSubState == MenuSubState.BackChosen)) {
					PartialDraw(obstacleMenuBG,807,540,150,720,153,48);
				}

				if (mSubState == MenuSubState.StartChosen) {
					PartialDraw(obstacleMenuBG,807,540,150,776,153,48);
				}
			}
			break;
		
		case MenuState.PugilStick:
		case MenuState.PugilStickI:
			// Draw state
			if (Event.current.type == EventType.Repaint) {
				if (mState == MenuState.PugilStick) {
			 		Graphics.DrawTexture(new Rect(0,0,Screen.width,Screen.height),pugilMenuBG,ToUVRect(new Rect(0.0f,384.0f,960.0f,640.0f)),0,0,0,0);
				} else {
					Graphics.DrawTexture(new Rect(0,0,Screen.width,Screen.height),pugilMenuIBG,ToUVRect(new Rect(0.0f,384.0f,960.0f,640.0f)),0,0,0,0);
				}

				// Back Button
				if ((mSubState == MenuSubState.None) || (mSubState == MenuSubState.StartChosen)) {
					// The PugilStick atlas puts the pressed versions 80 rows below the idle ones.
					PartialDraw(pugilMenuBG,32,553,16,720,118,48);
				}

				if (mSubState == MenuSubState.BackChosen) {
					PartialDraw(pugilMenuBG,32,553,16,800,118,48);
				}

				// Play Button
				if ((mSubState == MenuSubState.None) || (mSubState == MenuSubState.BackChosen)) {
					PartialDraw(pugilMenuBG,811,550,150,720,150,48);
				}

				if (mSubState == MenuSubState.StartChosen) {
					PartialDraw(pugilMenuBG,811,550,150,800,150,48);
				}
			}
			break;
		
		case MenuState.SpotJump:
		case MenuState.SpotJumpI:
			// Draw state
			if (Event.current.type == EventType.Repaint) {
				if (mState == MenuState.SpotJump) {
			 		Graphics.DrawTexture(new Rect(0,0,Screen.width,Screen.height),spotMenuBG,ToUVRect(new Rect(0.0f,384.0f,960.0f,640.0f)),0,0,0,0);
				} else {
					Graphics.DrawTexture(new Rect(0,0,Screen.width,Screen.height),spotMenuIBG,ToUVRect(new Rect(0.0f,384.0f,960.0f,640.0f)),0,0,0,0);
				}
			
				// Back Button
				if ((mSubState == MenuSubState.None) || (mSubState == MenuSubState.StartChosen)) {
					// The SpotJump atlas puts the pressed versions 45 rows below the idle ones.
					PartialDraw(spotMenuBG,10,541,0,646,149,48);
				}

				if (mSubState == MenuSubState.BackChosen) {
					PartialDraw(spotMenuBG,10,541,0,691,149,48);
				}
			
				// Play Button
				if ((mSubState == MenuSubState.None) || (mSubState == MenuSubState.BackChosen)) {
					PartialDraw(spotMenuBG,798,541,151,646,144,48);
				}

				if (mSubState == MenuSubState.StartChosen) {
					PartialDraw(spotMenuBG,798,541,151,691,144,48);
				}
			}
			break;
		
		case MenuState.SpotJumpInvalid:
			// Draw state
			if (Event.current.type == EventType.Repaint) {
			 	// The invalid screen has its own background but borrows the back button images
			 	// from spotMenuBG.
			 	Graphics.DrawTexture(new Rect(0,0,Screen.width,Screen.height),spotMenuInvalid,ToUVRect(new Rect(0.0f,384.0f,960.0f,640.0f)),0,0,0,0);

				// Back Button
				if ((mSubState == MenuSubState.None) || (mSubState == MenuSubState.StartChosen)) {
					PartialDraw(spotMenuBG,10,541,0,646,149,48);
				}

				if (mSubState == MenuSubState.BackChosen) {
					PartialDraw(spotMenuBG,10,541,0,691,149,48);
				}
			}
			break;
		
		}
	}
	
	/// <summary>
	/// Atlas textures are 1024 pixels square. Button and background positions are written in a
	/// 960x640 layout space.
	/// </summary>
	private const float ratio = 1.0f / 1024.0f; // Image is 1024x1024
	private const float targetScreenWidth = 960.0f;
	private const float targetScreenHeight = 640.0f;
	
	/// <summary>
	/// Divides every component by 1024, so atlas pixel coordinates become the 0–1 range that the
	/// Graphics.DrawTexture source rect expects.
	/// </summary>
	private Rect ToUVRect(Rect pixelRect){
		// Assume the target screen ratio is ...
		return new Rect(pixelRect.x * ratio, pixelRect.y * ratio, pixelRect.width * ratio, pixelRect.height * ratio);
	}
	
	/// <summary>
	/// Scales a 960x640 layout rect to the real screen and cuts the source from the atlas. fromY
	/// counts down from the atlas top, while the source rect counts up from its bottom, hence 1024
	/// - fromY - partHeight. For example, (554,181,22,775,403,55) on 1920x1280 draws at 1108,362
	/// with size 806x110, from atlas row 194, which is v 0.189.
	/// </summary>
	private void PartialDraw(Texture2D texture, int drawX, int drawY, int fromX, int fromY, int partWidth, int partHeight) {
		Graphics.DrawTexture(new Rect((Screen.width)*(drawX / targetScreenWidth),
			(Screen.height)*(drawY / targetScreenHeight),
			(Screen.width)*(partWidth / targetScreenWidth),
			(Screen.height)*(partHeight / targetScreenHeight)),
			texture,ToUVRect(new Rect(fromX,1024-fromY-partHeight,partWidth,partHeight)),0,0,0,0);
	}
}	
