using UnityEngine;
using System.Collections.Generic;

/**
 * Fighters are the complex class in this game. It takes care of:
 * 
 *  - AI based on all configurable options (weighted combos to pick from)
 *  - Animations for both the player and AI
 *  - GUI (player only, AI doesn't need any)
 *  - Sound
 *  
 *  Fighters can act in at least the following states (enum):
 *  
 *  - Waiting: One ore both Fighter is not ready for the game to commence.
 *  - Idle: General state, an attack or push or block can be entered from here.
 *  - Attacking: A normal attack. A new action can be entered from here.
 *  - Blocking: The Fighter prevents damage.
 *  - Pushing: The Fighter can break combos.
 *  - PowerAttack: This Fighter is attacking with the PA button. No action may be entered here.
 *  - Stunned: A time window in which the fighter cannot do anything.
 *  - KnockedOut: States moves to GettingUp after a certain amount of time.
 *  - GettingUp: After this a new round begins.
 */
public class Fighter : MonoBehaviour {

	// Target screen dimensions based on iPhone resolution.
	// Everything is positioned based on these values and then scaled to the device's real resolution.
	private const float	targetScreenWidth = 960,
						targetScreenHeight = 640;

	// UV ratio to convert the pixel-based values in Control Script and use them with textures,
	// which are not initially pixel-based, but normalized.
	private const float	ratio = 1 / 1024f;
	
	// Pixel-based control settings.
	// These can be changed in the Editor, the code adapts automatically.
	
	// Attack button size in pixels.
	public float			attackButtonSize;
	
	// Offset between left and right attack button.
	public float			attackButtonOffset;

	// Size of the center block/push button.
	// Unlike the other buttons, the height and width can be set separately.
	public Vector2			blockButtonSize;

	// Vertical offset of the power attack buttons.
	public float			powerButtonOffset;

    public Button			attackLeftButton,
							attackRightButton,
							pushButton,
							powerLeftButton,
							powerRightButton;

	// 0 - level, 1 - full tilt.
	// Example: your phone is tilted 30 degrees and this is set to 0.3, the fighters will behave as if you tilted your phone 100%.
	public float			tiltThreshold;
	
	// List of combos to recognize. See ComboAction class.
	public ComboAction[]	comboActions;
	
	// Texture used for all this game's UI.
	public Texture			uiTexture;

	// Material for the nema plate.
	public Material			uiMaterial;
	
	// Alpha color for some UI elements.
	private Color 			alphaWhite;
	
	// If this fighter is an AI, this must be set to a non-null value.
	public Fighter			opponent = null;

	// How long should the AI wait between finished combos before starting a new one.
	public float			aiDelay;
	
	// AI combos to pick from.
	public AICombo[]		aiCombos;

	// Behavior that determines how the AI Combo tilts the stick. Ignore otherwise.
	public AIStickBehavior	aiStickBehavior;

	// Private values that are initialized in Start and updated during the game.
	
	// 0 - 100. If this goes down to 0, the player will be knocked out, which starts a new round or ends the game.
	private int				healthMeter;

	// Increases everytime a Fighter is knocked out. When it reached a threshold, the player loses the game.
	private int				knockOutCount;

	// The (eventual) state of this fighter.
	private State			state;

	// Combo list for recognition of combos.
	private List<Action>	combo;

	// If a complete combo is in this list, the next attack can be a power attack.
	private ComboAction		comboActionAvailable = null;

	// Cached value of the last fulfilled combo to sniff out multipliers.
	// For example: Combo Action X was fulfilled and amount was multiplied.
	// As long as nothing (but another Combo Action X) breaks this combo, the next X will also be multiplied.
	private ComboAction		lastComboAction = null;
	
	// The last action taken. Required to build the combo list and respond with the right animations.
	private Action			currentAction = Action.None;
	
	// If the Fighter is blocking or in a stunned/knocked-out/getting-up state, this value counts down the remaining time.
	private float			stunTimer = 0f;
	
	// Chosen at random when getting up, pushed or stunned.
	private int				animationVariant;

	// Helper to quicky check if a player has touched the screen on any button.
	private Button[]		allButtons;

	// Enumeration for the stick's orientation. This is based on the accelerometer values.
	private StickOrientation	stickOrientation;

	// Will be -1 through +1 based on the Accelerometer. This (attempts to) be scaled down to
	// use between 0-tiltThreshold.
	private float			stickTilt;
	
	private bool			isPlayer;

	// Time that needs to pass before the AI picks a new combo.
	private float			aiDelayTimer;

	// If the AI Combo has hold buttons, they'll be held until this timer passes.
	private float			aiActionTimer;
	
	// Sum of all weights. This is used to select an AI Combo at random.
	private	int				aiWeightsTotal;
	
	// Array of AI Combos, which are duplicated based on the weight.
	// For example: Combo A has weight 2, Combo B has 1. The array will contain Combo A twice,
	// Combo B once, so that when a random AI Combo is picked, Combo A and B have a 66% and 33% chance. 
	private AICombo[]		aiWeightedCombos;
	// Currently active AI Combo.
	private AICombo			aiCurrentCombo;

	// Index in the currently active AI Combo's list of actions.
	private int				aiComboActionIndex;

	// AI uses its own timers to adjust its stick tilt. Interpolates between current tilt and target.
	private float			aiTargetStickTilt;

	// Global game state object. Fighters need to poke it some.
	private PugilGameState	gameState;
	
	// HitNumbers are floating numbers that show how much damage was taken.
	public  HitNumber		rightHitNumber;
	public  HitNumber		leftHitNumber;

	// HD corrected tilt level for player fighter's shoulders.
	private KeepLevelWithTilt keepLevelWithTilt;
	
	// Hit sources for smoke and hit particles.
	private Transform hitSourceRight, hitSourceLeft;
	
	// Particle systems.
	public BasicParticleSystem hitParticleSystem;
	public BasicParticleSystem smokeParticleSystem;
	
	// Current and last animation states.
	private Animation soldierAnimation;
	private AnimationState lastAttackAnimationState;
	private AnimationState lastTakeHitAnimationState;
	
	// Arms' raising animation states.
	private AnimationState raiseStickLeft, raiseStickRight;

	// The currently playing (modified, with variant number) file name.
	private string currentAnimation;

	// How much weight does the raising animation have. 0 - lowered, 1 - raised high.
	float raiseWeight;
	
	// Whether the resolution is high.
	private bool isHD;
	
	// Text styles for small and large text on screen.
	public GUIStyle textStyleSmall;
	public GUIStyle textStyleBig;

	// Sounds.
	public AudioClip sound_hit_damage;
	public AudioClip sound_hit_block;
	public AudioClip sound_knockout;
	public AudioClip sound_push;
	public AudioClip sound_take_push;
	public AudioClip sound_block;
	public AudioClip sound_get_up;
	
	// Game object on which the sounds are played.
	public Transform hitSoundsObject;
	
	// Arrays used to match the Action Enum to animation names.
	private static readonly string[] actionAnimation   = 
		{ "", "", "", "attackLeft", "attackLeft", "attackLeft", "", "attackRight", "attackRight", "attackRight", "attackLeft", "attackRight", "block", "push" };
	/// <summary>
	/// Same indexing as actionAnimation. A hit from the opponent's left stick plays a
	/// "takeHitRight" clip, because it lands on this fighter's right side. Entries left empty would
	/// produce the clip name "01" in TakeDamage.
	/// </summary>
	private static readonly string[] responseAnimation = 
		{ "", "", "", "takeHitRightBody", "takeHitRightBody", "takeHitRightHead", "", "takeHitLeftBody", "takeHitLeftBody", "takeHitLeftHead", "", "", "", "takePush" };
	                                    

	/////////////////////////////////////
	// STANDARD METHODS
	/////////////////////////////////////
	// Reset to default values
	private void Reset() {
		attackButtonSize = 80;
		attackButtonOffset = 40;
		powerButtonOffset = 10;

		attackLeftButton = new Button();
		attackRightButton = new Button();
		pushButton       = new Button();
		powerLeftButton = new Button();
		powerRightButton = new Button();
		
		tiltThreshold  = 0.3f;
		
		comboActions = new ComboAction[0];
		
		opponent = null;
		
		aiDelay = 0.5f;
		aiCombos = new AICombo[3];
	}

	public void Awake() {
		isHD = Screen.height >= 480;
		
		// Mid-grey with 40% alpha, used to tint and fade the UI plates.
		alphaWhite = new Color(0.5f, 0.5f, 0.5f, 0.4f);
		
		healthMeter   = 100;
		knockOutCount = 0;
		combo         = new List<Action>(20);
		comboActionAvailable = null;
		stickOrientation = StickOrientation.Level;
		currentAction    = Action.None;
		animationVariant = 1;

		// Initialize button rectangles.
		allButtons		 = new Button[5] { attackLeftButton, attackRightButton, pushButton, powerLeftButton, powerRightButton };

		// Calculate GUI positions
		Vector2 buttonSize = new Vector2(Screen.width * (196f / targetScreenWidth),
		                                 Screen.height * (175f / targetScreenHeight));
		attackLeftButton.position = new Rect(0,
		                                     Screen.height - 20 - buttonSize.y,
		                                     buttonSize.x, buttonSize.y);
		attackRightButton.position = new Rect(Screen.width - buttonSize.x,
		                                     Screen.height - 20 - buttonSize.y,
		                                     buttonSize.x, buttonSize.y);
		powerLeftButton.position = new Rect(attackLeftButton.position.x,
		                                    attackLeftButton.position.y - attackButtonSize - powerButtonOffset,
		                                    attackButtonSize, attackButtonSize);
		powerRightButton.position = new Rect(attackRightButton.position.x,
		                                     powerLeftButton.position.y,
		                                     attackButtonSize, attackButtonSize);

		// The push button takes this fraction of the screen width and height, centered along the
		// bottom edge.
		buttonSize = new Vector2(Screen.width * 0.45520833333333333333333333333333f,
		                         Screen.height * 0.1265625f);
		pushButton.position = new Rect(Screen.width / 2 - buttonSize.x / 2,
		                               Screen.height - buttonSize.y,
		                               buttonSize.x, buttonSize.y);

		isPlayer = gameObject.tag == "Player";
		if (!isPlayer) {
			aiDelayTimer = aiDelay;
			aiWeightsTotal = 0;
			// Each combo appears in aiWeightedCombos as many times as its weight. A total weight
			// of 0 with non-empty aiCombos leaves the array empty, and the random pick in UpdateAI
			// would then index out of range.
			for (int i = 0; i < aiCombos.Length; i++) aiWeightsTotal += aiCombos[i].weight;
			
			aiWeightedCombos = new AICombo[aiWeightsTotal];

			int index = 0;
			for (int i = 0; i < aiCombos.Length; i++) {
				for (int j = 0; j < aiCombos[i].weight; j++) {
					aiWeightedCombos[index++] = aiCombos[i];
				}
			}
			
			aiCurrentCombo = null;
			if (tiltThreshold == 0f) tiltThreshold = 1f;
		}
		else {
			keepLevelWithTilt = Camera.main.GetComponent<KeepLevelWithTilt>();
		}

		gameState = GameObject.Find("Game State").GetComponent<PugilGameState>();
		
		hitSourceLeft  = transform.Find("pugil_hero/PugilRanger03a [PugilRanger]/COB/spine1/spine2/spine3/shoulder_L/arm_L/forearm_L/wrist_L/hand_L/fingers_L");
		hitSourceRight = transform.Find("pugil_hero/PugilRanger03a [PugilRanger]/COB/spine1/spine2/spine3/shoulder_R/arm_R/forearm_R/wrist_R/hand_R/fingers_R");
		
		soldierAnimation = gameObject.GetComponentInChildren<Animation>();
		currentAnimation = string.Empty;

		raiseStickLeft  = soldierAnimation["raiseLeft01"];
		raiseStickRight = soldierAnimation["raiseRight01"];
		// Raise clips are additive on layer 10. The take-hit clips below use layer 20, so they are
		// mixed in on top.
		raiseStickLeft.layer  = raiseStickRight.layer  = 10;
		raiseStickLeft.blendMode = raiseStickRight.blendMode = AnimationBlendMode.Additive;
		raiseWeight = 1;

		// Every clip named here must exist or the lookup fails. The "Big" variants are configured
		// but never played in this class.
		string[] takeHitArray = new string[] { "takeHitLeftBody01", "takeHitLeftHead01", "takeHitRightBody01", "takeHitRightHead01",
												"takeHitBigLeftBody01", "takeHitBigLeftHead01", "takeHitBigRightBody01", "takeHitBigRightHead01", "takePush01" };
		foreach (string takeHit in takeHitArray) {
			AnimationState animationState = soldierAnimation[takeHit];
			animationState.layer = 20;
			animationState.blendMode = AnimationBlendMode.Additive;
		}

		foreach (ComboAction ca in comboActions) ca.Start();

		SetState(State.Waiting);
	}

	public void Update() {
		// If pause is requested, don't do anything at all.
		if (Time.timeScale == 0) return;
		
		// A combo with zero amount would deal no power damage, so it is dropped, with its power
		// buttons and any press on them, before any power press can be handled.
		if (comboActionAvailable != null && comboActionAvailable.amount == 0) {
			comboActionAvailable = null;
			powerLeftButton.enabled = powerRightButton.enabled = powerLeftButton.pressed = powerRightButton.pressed = false;
		}
		
		if (isPlayer) {
			stickTilt = -keepLevelWithTilt.GetAverageAccelerationYs();
		}
		
		// Calculate the new stick tilt.
		float newStickTilt = stickTilt;
		// Clamps the tilt to ±tiltThreshold and normalizes it to -1..1. With threshold 0.3, a raw
		// tilt of 0.15 becomes 0.5 and 0.45 becomes 1. A threshold of 0 would divide by zero; the
		// AI replaces 0 with 1 in Awake, but the player does not.
		if (stickTilt < -tiltThreshold) newStickTilt = -tiltThreshold;
		else if (stickTilt > tiltThreshold) newStickTilt = tiltThreshold;
		newStickTilt /= tiltThreshold;

		if (!isPlayer) UpdateAI();
		else {
			switch (state) {
				case State.Idle:
				case State.Attacking:
				case State.Blocking:
					// Block any input if the opponent is knocked out.
					if (opponent.state != State.KnockedOut && opponent.state != State.GettingUp && opponent.state != State.Waiting) {
						foreach (Button button in allButtons) button.Update();
					}
					break;
			}
		}

		// Check Action limits for stick orientation.
		if (newStickTilt < -0.65f) {
			stickOrientation = StickOrientation.LeftHigher;
		}
		else if (newStickTilt > 0.65f) {
			stickOrientation = StickOrientation.RightHigher;
		}
		else {
			stickOrientation = StickOrientation.Level;
		}
		
		switch (state) {
			case State.Blocking:
			case State.KnockedOut:
				stickOrientation = StickOrientation.Level;
				break;
			
			default:
				// The raise clips are scrubbed by normalizedTime rather than played, so the arm
				// pose follows the tilt directly. Negative values leave that side lowered.
				raiseStickLeft.normalizedTime = -newStickTilt;
				raiseStickRight.normalizedTime = newStickTilt;
				break;
		}
		
		// The raise layer fades in over about a third of a second when not blocking, and fades out
		// over a tenth of a second when blocking. The block clip only starts once the weight
		// reaches 0.
		if (state != State.Blocking) {
			float fraction = Time.deltaTime * 3;
			if (raiseWeight < 1 - fraction) {
				raiseWeight += fraction;
			}
			else raiseWeight = 1;
		}
		else {
			float fraction = Time.deltaTime * 10;
			if (raiseWeight > fraction) {
				raiseWeight -= fraction;
			}
			else {
				raiseWeight = 0;
				AnimationCrossFade("block");
			}
		}
		raiseStickRight.weight = raiseStickLeft.weight = raiseWeight;
		
		if (lastTakeHitAnimationState != null) {
			// Take-hit clips are additive on layer 20. They are stopped after two full lengths so
			// they stop contributing to the blend.
			if (lastTakeHitAnimationState.normalizedTime >= 2) {
				// This will remove the animation from mixing
				soldierAnimation.Stop(lastTakeHitAnimationState.name);
				lastTakeHitAnimationState = null;
			}
		}

		// Checks run in priority order: push, then both attack buttons (block), then single
		// attacks, then power buttons. Pressing both attack buttons must be checked before either
		// one alone.
		switch (state) {
			case State.Idle:
				if (pushButton.pressed) {
					SetAction(Action.Push);
					break;
				}
				if (attackLeftButton.pressed && attackRightButton.pressed) {
					SetAction(Action.Block);
					break;
				}
				if (attackLeftButton.pressed) {
					SetAction(GetAttackActionFromStickOrientation(true));
					break;
				}
				if (attackRightButton.pressed) {
					SetAction(GetAttackActionFromStickOrientation(false));
					break;
				}
				if (powerLeftButton.pressed) {
					SetAction(Action.PowerAttack);
					break;
				}
				if (powerRightButton.pressed) {
					SetAction(Action.LastAttack);
					break;
				}
				break;

			case State.Attacking:
				// Attack presses are cleared halfway through the swing. Holding both buttons past
				// that point no longer turns the swing into a block, and the same press does not
				// start a new attack.
				if (lastAttackAnimationState.normalizedTime >= 0.5f) {
					attackLeftButton.pressed = attackRightButton.pressed = false;
				}
			
				// Damage is applied only when the swing animation completes, not when it starts.
				if (lastAttackAnimationState.normalizedTime >= 1) {
					AttackHit();
					SetState(State.Idle);
				}
				else if (attackLeftButton.pressed && attackRightButton.pressed) {
					SetAction(Action.Block);
					break;
				}
				break;

			case State.PowerAttacking:
				if (lastAttackAnimationState.normalizedTime >= 1) {
					// The power clip has finished, so the power action is resolved into a
					// directional attack using the current tilt. Passing true for PowerAttack
					// (left button) picks a left attack, and LastAttack (right button) picks a
					// right one. This is done first so that TakeDamage chooses the matching hit
					// number and reaction.
					currentAction = GetAttackActionFromStickOrientation(currentAction == Action.PowerAttack);
					powerLeftButton.pressed = powerRightButton.pressed = false;
					// comboActionAvailable is non-null here: wherever it is cleared, the power
					// presses are dropped too, so no power attack starts without it. Damage is amount
					// times multiplier, then scaled by CalculateDamage.
					opponent.TakeDamage(CalculateDamage(comboActionAvailable.amount * comboActionAvailable.multiplier), currentAction);
					comboActionAvailable = lastComboAction = null;
					powerLeftButton.enabled = powerRightButton.enabled = false;
					combo.Clear();
					SetState(State.Idle);
				}
				break;

			case State.Pushing:
				if (soldierAnimation[currentAnimation].normalizedTime >= 1) {
					opponent.TakePush();
					pushButton.pressed = false;
					SetState(State.Idle);
				}
				break;
			
			case State.Blocking:
				if (!attackLeftButton.pressed || !attackRightButton.pressed) {
					SetState(State.Idle);
				}
				break;
			
			case State.Stunned:
				stunTimer -= Time.deltaTime;
				if (stunTimer <= 0) {
					stunTimer = 0;
					SetState(State.Idle);
				}
				break;

			case State.KnockedOut:
				stunTimer -= Time.deltaTime;
				if (stunTimer <= 0) {
					stunTimer = 0;
					// Once the game has finished, the knocked-out fighter stays down.
					if (gameState.pgState != PugilGameState.PGState.Finished) SetState(State.GettingUp);
				}
				break;

			case State.GettingUp:
				stunTimer -= Time.deltaTime;
				if (stunTimer <= 0) {
					stunTimer = 0;
					// gameState is notified before this fighter switches to Waiting. BeginRound is
					// what returns it to Idle.
					gameState.GotUp();
					SetState(State.Waiting);
				}
				break;
		}
		// The raise layers are enabled for the animation sample and disabled again in LateUpdate.
		// This pair has to stay together.
		raiseStickLeft.enabled = raiseStickRight.enabled = true;
	}
	
	public void LateUpdate() {
        //Make sure the player's arms aren't affected by the animation
        raiseStickLeft.enabled = raiseStickRight.enabled = false;
	}
	
	
	/////////////////////////////////
	// DRAW UI
	/////////////////////////////////
	private Rect ToUVRect(Rect pixelRect) {
		return new Rect(pixelRect.x * ratio,
		                pixelRect.y * ratio,
		                pixelRect.width * ratio, 
		                pixelRect.height * ratio);
	}
	
	private void DrawHealthBar(Rect barPos, float amount) {
		Rect
			fullSize  = ToUVRect(new Rect(10, 587, 404, 16)),
			emptySize = new Rect(10, 567, 404, 16);
		
		// Draws the full background bar, then the filled portion is drawn over it. Both the screen
		// width and the UV width are scaled by amount (0..1), so the texture is cropped rather
		// than stretched.
		Graphics.DrawTexture(barPos, uiTexture, fullSize, 0, 0, 0, 0);
		Graphics.DrawTexture(new Rect(barPos.x, barPos.y, barPos.width * amount, barPos.height),
		                     uiTexture,
		                     ToUVRect(new Rect(emptySize.x, emptySize.y, emptySize.width * amount, emptySize.height)), 0, 0, 0, 0);
	}
	
	private void DrawKnockOutDots(Vector2 pos, float offset, int count) {
		if (count <= 0) return;
		
		Rect
			dotPos = new Rect(pos.x, pos.y, Screen.width * 0.0322916666666666666666666666667f,
			                                Screen.width * 0.0322916666666666666666666666667f),
			dotUV  = ToUVRect(new Rect(10, 614, 31, 31));
		
		for (int i = 0; i < count; i++) {
			Graphics.DrawTexture(dotPos, uiTexture, dotUV, 0, 0, 0, 0);
			dotPos.x += offset;
		}
	}
	
	public void OnGUI() {
		if (!isPlayer) return;
		
		if (Event.current.type == EventType.Repaint) {
			// Background plate
			Graphics.DrawTexture(new Rect(0, 0, Screen.width, Screen.height * 0.1625f), // 104
			                     uiTexture, ToUVRect(new Rect(0, 920, 959, 104)), 0, 0, 0, 0, alphaWhite);
			
			// Health bars
			Rect position = new Rect(Screen.width * 0.012500000f, Screen.height * 0.015625f,
			                         Screen.width * 0.38541666666666666666666666666667f, Screen.height * 0.0328125f);
			DrawHealthBar(position, healthMeter / 100f);
			
			// A negative width mirrors the bar, so the opponent's bar grows from the right edge
			// toward the centre.
			position.x = Screen.width - position.x;
			position.width = -position.width;
			DrawHealthBar(position, opponent.healthMeter / 100f);
			
			// Knockout dots
			float offset = Screen.width * 0.041666666666666666666666666666667f;
			Vector2 dotPos = new Vector2(Screen.width * 0.1875f, Screen.height * 0.059375f);
			DrawKnockOutDots(dotPos, offset, knockOutCount);
			
			// Subtracting one offset keeps the first opponent dot inside the screen. The negative
			// offset then lays the remaining dots leftwards.
			dotPos.x = Screen.width - dotPos.x - offset;
			DrawKnockOutDots(dotPos, -offset, opponent.knockOutCount);

			// Draw button content
			if (!gameState.IsPausedFinishedOrWaiting()) {
				Graphics.DrawTexture(attackLeftButton.position,
				                     uiTexture, ToUVRect(new Rect(2, 745, 194, 170)), 0, 0, 0, 0, alphaWhite);
				Graphics.DrawTexture(attackRightButton.position,
				                     uiTexture, ToUVRect(new Rect(208, 745, 192, 170)), 0, 0, 0, 0, alphaWhite);
				Graphics.DrawTexture(pushButton.position,
				                     uiTexture, ToUVRect(new Rect(0, 657, 440, 80)), 0, 0, 0, 0, alphaWhite);
				powerLeftButton.OnGUI();
				powerRightButton.OnGUI();
			}
		}
		
		if (isHD) {
			Rect position = new Rect(0, Screen.height * 0.056250000f,
			                    Screen.width * 0.1875f, Screen.height * 0.056250000f);
			GUI.Label(position, "Player", textStyleBig);
			position.x = Screen.width - Screen.width * 0.1875f;
			GUI.Label(position, "Opponent", textStyleBig);
		}
		else {
			Rect position = new Rect(0, Screen.height * 0.056250000f,
			                    Screen.width * 0.145833333333333333333333333333f, Screen.height * 0.056250000f);
			GUI.Label(position, "Player", textStyleSmall);
			position.x = Screen.width - Screen.width * 0.166666666666666666666666666667f;
			GUI.Label(position, "Opponent", textStyleSmall);
		}
		
		gameState.DrawTimer();
	}
	
	
	/////////////////////////////////////
	// CONTROLS
	/////////////////////////////////////
	
	// Public method to initiate a new round.
	public void BeginRound() {
		healthMeter = 100;

		BreakCombo();
		comboActionAvailable = null;
		stickOrientation = StickOrientation.Level;
		currentAction = Action.None;
		animationVariant = 1;
	
		if (!isPlayer) {
			// The AI waits one second before starting to attack in each new round.
			aiDelayTimer = 1;
			aiCurrentCombo = null;
		}
	
		SetState(State.Idle);
	}
	

	// State Control. Implements the State Machine.
	private void SetState(State newState) {
		switch (newState) {
		  case State.Waiting:
		  case State.Idle:
		  	AnimationCrossFade("idle");
			break;

		  case State.Stunned:
			combo.Clear();
			break;
			
		  case State.KnockedOut:
			audio.PlayOneShot(sound_knockout);

			knockOutCount++;
			AnimationPlay("knockedOut");
			
			gameState.KnockedOut(this);
			
			// Stays down for 3 seconds, then getting up takes 2 seconds.
			stunTimer = 3;
			break;

		  case State.GettingUp:
			audio.PlayOneShot(sound_get_up);

			AnimationPlayWithQueued("standUp", "idle01");
			
			stunTimer = 2;
			break;
		}
		state = newState;
	}

	// Efficient attack Action Enum → animation lookup.
	private void SetAction(Action newAction) {
		AddToCombo(newAction);
		// Attack..LastAttack covers the normal and power attacks. Block and Push lie above that
		// range and go through the switch below.
		if (newAction >= Action.Attack && newAction <= Action.LastAttack) {
			SetCurrentAnimation(actionAnimation[(int)newAction]);
			lastAttackAnimationState = soldierAnimation.CrossFadeQueued(currentAnimation, 0.3f, QueueMode.PlayNow);
			// Power attacks are the only actions >= PowerAttackLeft inside the attack range, so
			// they enter PowerAttacking. That state accepts no new input until its animation ends.
			SetState(newAction >= Action.PowerAttackLeft ? State.PowerAttacking : State.Attacking);
		}
		else 
		switch (newAction) {
			case Action.Push:
				audio.PlayOneShot(sound_push);

				attackLeftButton.pressed = attackRightButton.pressed = false;
				AnimationCrossFade("push");
				SetState(State.Pushing);
				break;
				
			case Action.Block:
				audio.PlayOneShot(sound_block);
				
				SetState(State.Blocking);
				break;
		}
		currentAction = newAction;
	}

	// Get which attack the player intended by tilting the phone.
	private Action GetAttackActionFromStickOrientation(bool hitLeft) {
		if (hitLeft)
			switch (stickOrientation) {
				case StickOrientation.RightHigher:return Action.AttackLeftLow;
				case StickOrientation.Level:	  return Action.AttackLeftMid;
				case StickOrientation.LeftHigher: return Action.LastAttackLeft;
			}
		else
			switch (stickOrientation) {
				case StickOrientation.LeftHigher: return Action.AttackRightLow;
				case StickOrientation.Level: 	  return Action.AttackRightMid;
				case StickOrientation.RightHigher:return Action.LastAttackRight;
			}
		// Only reached for an unmatched orientation. None has no animation and ends the attack
		// immediately.
		return Action.None;
	}

	// Calculate damage that this Fighter can inflict on his Opponent.
	private int CalculateDamage(int fullAmount) {
		// If both Fighters have their sticks at the same side, the full amount of damage is applied.
		if (stickOrientation == opponent.stickOrientation && stickOrientation != StickOrientation.Level) return fullAmount;
		
		// If one fighter has his stick straight and the other is tilted, half damage is dealt.
		if (Mathf.Abs(stickOrientation - opponent.stickOrientation) == 1) return Mathf.CeilToInt(fullAmount / 2f);
		
		// All remaining cases result in a quarter damage being dealt.
		return Mathf.CeilToInt(fullAmount / 4f);
	}
	
	private void AttackHit() {
		if (opponent.state == State.KnockedOut) return;
		
		// TakeDamage returns false when the opponent blocks. In that case only smoke is shown.
		if (opponent.TakeDamage(CalculateDamage(5), currentAction)) {
			SpawnHit();
			SpawnSmoke();
		}
		else {
			SpawnSmoke();
		}
	}
	
	// Returns true if the attack is successful.
	private bool TakeDamage(int amount, Action attackAction) {
		if (state != State.Blocking) {
			// Random.Range with ints excludes the maximum, so the pitch falls between 0.60 and
			// 1.00.
			hitSoundsObject.audio.pitch = Random.Range(60, 101) / 100f;
			hitSoundsObject.audio.PlayOneShot(sound_hit_damage);
			

			healthMeter -= amount;

			// Do floating hit numbers.
			if (ActionIs(Action.AttackLeft, attackAction)) {
				leftHitNumber.Run(amount);
			}
			else {
				rightHitNumber.Run(amount);
			}
			
			// Check KO.
			if (healthMeter <= 0) {
				healthMeter = 0;
				SetState(State.KnockedOut);
				return true;
			}
			
			// Play a take-hit animation. These have different properties than the normal ones.
			// They can be triggered at any point and will be mixed in (whereas normal animations are exclusive).
			
			string animationName = responseAnimation[(int)attackAction] + "01";
			soldierAnimation.Play(animationName);
			lastTakeHitAnimationState = soldierAnimation[animationName];
			return true;
		}
		else {
			hitSoundsObject.audio.pitch = Random.Range(80, 101) / 100f;
			hitSoundsObject.audio.PlayOneShot(sound_hit_block);
		
			// A blocked hit breaks the attacker's combo, including any power attack that was
			// ready.
			opponent.BreakCombo();
		}
		return false;
	}

	private void TakePush() {
		// Pushing a blocking fighter breaks the block and clears its combo, but causes no reaction
		// animation.
		if (state == State.Blocking) {
			combo.Clear();
			SetState(State.Idle);
			attackLeftButton.pressed = attackRightButton.pressed = false;
		}
		else {
			audio.PlayOneShot(sound_take_push);

			string takePushAnimation = "takePush01";
			soldierAnimation.Play(takePushAnimation);
			lastTakeHitAnimationState = soldierAnimation[takePushAnimation];
		}
	}
	
	private void BreakCombo() {
		combo.Clear();
		lastComboAction = comboActionAvailable = null;
		powerLeftButton.enabled = powerRightButton.enabled = powerLeftButton.pressed = powerRightButton.pressed = false;
	}

	private bool ActionsAreEquivalent(Action a, Action b) {
		if (a == b) return true;
		if (ActionIs(a, b)) return true;
		if (ActionIs(b, a)) return true;
		return false;
	}
	
	private bool ActionIs(Action a, Action b) {
		switch (a) {
		  case Action.Attack:
		  	switch (b) {
		  		case Action.AttackLeftLow:
		  		case Action.AttackLeftMid:
		  		case Action.LastAttackLeft:
		  		case Action.AttackRightLow:
		  		case Action.AttackRightMid:
		  		case Action.LastAttackRight:
		  			return true;
		  	}
		  	break;
		 	
		  case Action.AttackLeft:
		  	switch (b) {
		  		case Action.AttackLeftLow:
		  		case Action.AttackLeftMid:
		  		case Action.LastAttackLeft:
		  			return true;
		  	}
		  	break;
		 	
		  case Action.AttackRight:
		  	switch (b) {
		  		case Action.AttackRightLow:
		  		case Action.AttackRightMid:
		  		case Action.LastAttackRight:
		  			return true;
		  	}
		  	break;
		}
		
		return false;
	}
	
	private void AddToCombo(Action action) {
		switch(action) {
			case Action.AttackLeft:
			case Action.AttackLeftLow:
			case Action.AttackLeftMid:
			case Action.LastAttackLeft:
			case Action.AttackRight:
			case Action.AttackRightLow:
			case Action.AttackRightMid:
			case Action.LastAttackRight:
			case Action.Block:
			case Action.Push:
				combo.Add(action);
			
				foreach (ComboAction currentComboAction in comboActions) {
					// Walks the combo list and the sequence backwards together, so a match means
					// the sequence is a suffix of the combo list. ActionsAreEquivalent lets
					// generic entries such as AttackLeft match any left attack.
					for (int i = combo.Count - 1, j = currentComboAction.sequence.Length - 1; j >= 0 && i >= 0; j--) {
						if (!ActionsAreEquivalent(currentComboAction.sequence[j], combo[i--])) break;
	
						if (j == 0) {
							// Completing the same combo again clones the last one with double the
							// multiplier: x2, then x4, and so on. The shared template is never
							// changed. Any other combo resets the multiplier to the template's
							// value.
							if (lastComboAction != null && currentComboAction.id == lastComboAction.id) {
								comboActionAvailable = new ComboAction(lastComboAction);
								comboActionAvailable.multiplier *= 2;
								comboActionAvailable.buttonContent.text = comboActionAvailable.Name + " x " + comboActionAvailable.multiplier;
							}
							else {
								comboActionAvailable = currentComboAction;
								comboActionAvailable.buttonContent.text = comboActionAvailable.Name;
							}
							powerLeftButton.content  = comboActionAvailable.buttonContent;
							powerRightButton.content = comboActionAvailable.buttonContent;
	
							powerLeftButton.enabled = powerRightButton.enabled = true;
							
							lastComboAction = comboActionAvailable;
							return;
						}
					}
						
					// When the last Combo Action can't be fulfilled, reset the combo.
					if (currentComboAction == comboActions[comboActions.Length - 1]) {
						comboActionAvailable = null;
						powerLeftButton.enabled = powerRightButton.enabled = powerLeftButton.pressed = powerRightButton.pressed = false;
					}
				}
				break;
		}
	}
	
	/////////////////////////////////////
	// PARTICLES
	/////////////////////////////////////
	private void SpawnHit() {
		BasicParticle particle = hitParticleSystem.GetParticle();
		if (particle == null) return;

		switch (currentAction) {
			case Action.AttackLeft:
			case Action.AttackLeftLow:
			case Action.AttackLeftMid:
			case Action.LastAttackLeft:
			case Action.PowerAttack:
				particle.transform.position = hitSourceLeft.position;
				break;
			
			case Action.AttackRight:
			case Action.AttackRightLow:
			case Action.AttackRightMid:
			case Action.LastAttackRight:
			case Action.LastAttack:
				particle.transform.position = hitSourceRight.position;
				break;
		}
		particle.transform.position -= new Vector3(0, 0, 0.1f);
	}
	
	private void SpawnSmoke() {
		BasicParticle[] particles = new BasicParticle[3];
		for (int i = 0; i < particles.Length; i++) particles[i] = smokeParticleSystem.GetParticle();

		switch (currentAction) {
			case Action.AttackLeft:
			case Action.AttackLeftLow:
			case Action.AttackLeftMid:
			case Action.LastAttackLeft:
			case Action.PowerAttack:
				for (int i = 0; i < particles.Length; i++) {
					if (particles[i] != null) {
	          particles[i].transform.position = hitSourceLeft.position;
	          particles[i].velocity = transform.rotation * new Vector3(-Random.Range(0.3f, 0.6f), Random.Range(0.5f, 1), 0);
					}
				}
				break;
			
			case Action.AttackRight:
			case Action.AttackRightLow:
			case Action.AttackRightMid:
			case Action.LastAttackRight:
			case Action.LastAttack:
				for (int i = 0; i < particles.Length; i++) {
					if (particles[i] != null) {
					  particles[i].transform.position = hitSourceRight.position;
	          particles[i].velocity = transform.rotation * new Vector3(Random.Range(0.3f, 0.6f), Random.Range(0.5f, 1), 0);
					}
				}
				break;
		}
	}
	
	
	/////////////////////////////////////
	// AI STUFF
	////////////////////////////////////
	private void UpdateAI() {
		if (opponent.state == State.KnockedOut || opponent.state == State.Waiting || opponent.state == State.GettingUp) return;
		
		switch (aiStickBehavior) {
		  case AIStickBehavior.BackAndForth:
		  	// Uses fixedTime, so the sweep period is 2π seconds of game time, independent of frame
		  	// rate.
		  	stickTilt = Mathf.Sin(Time.fixedTime);
		  	break;
	
		  case AIStickBehavior.MatchOpponentAlways:
		  	stickTilt = -opponent.stickTilt;
		  	break;
	
		  case AIStickBehavior.MatchOpponentWhenNotAttacking:
		  	switch (state) {
		  	  case State.Attacking:
				// A level opponent gets one side picked at random, kept until the target is set otherwise.
				if (opponent.stickOrientation == StickOrientation.Level)
		  	  	{
					if (Mathf.Abs(aiTargetStickTilt) != 1)
					if (Random.Range (0, 2) == 0) {
		  	  			aiTargetStickTilt = 1;
					} else {
		  	  			aiTargetStickTilt = -1;
					}
		  	  	}
				else {
		  	  		aiTargetStickTilt = opponent.stickTilt;
		  	  	}
				break;

		  	  default:
		  	  	aiTargetStickTilt = -opponent.stickTilt;
		  	  	break;
		  	}
		  	
		  	float difference = aiTargetStickTilt - stickTilt;
		  	// Moves a twelfth of the way toward the target each frame, which eases the tilt toward
		  	// it instead of snapping.
		  	stickTilt += difference / 12;
		  	break;
		}
		
		if (aiCombos.Length == 0) return;
		
		aiDelayTimer -= Time.deltaTime;
		if (aiDelayTimer > 0) return;
		aiDelayTimer = 0;
	
		// A new combo is picked once the current one has run all its steps (AdvanceAICombo then
		// clears it) or a round begins.
		if (aiCurrentCombo == null) {
			bool validCombo;
			// Retries until a combo is allowed for the opponent's current state. If every combo is
			// excluded, this never terminates.
			do {
				validCombo = true;
				aiCurrentCombo = aiWeightedCombos[Random.Range(0, aiWeightsTotal)];
	
				// Sometimes we don't want the AI to pick a certain combo while it (opponent) is getting up.
				foreach (State state in aiCurrentCombo.dontPickIfOpponentIs) {
					if (opponent.state == state) {
						validCombo = false;
						break;
					}	
				}
			} while (!validCombo);
			
			// Starting at -1 lets AdvanceAICombo move to index 0 and load that action's hold time.
			aiComboActionIndex = -1;
			AdvanceAICombo();
		}
		
		// While the hold timer runs, the AI presses the same button each frame. Press only takes
		// effect after a release, and AdvanceAICombo sets released before each step.
		if (aiActionTimer > 0) {
			aiActionTimer -= Time.deltaTime;
			
			AIAction action = aiCurrentCombo.actions[aiComboActionIndex];
	
			switch (action.action) {
			  case Action.AttackLeft:		attackLeftButton.Press(); break;
			  case Action.AttackRight:		attackRightButton.Press(); break;
			  case Action.Push:				pushButton.Press(); break;
				
			  case Action.Block:
			  	attackLeftButton.Press();
			  	attackRightButton.Press();
			  	break;
			  
			  case Action.PowerAttack:
			  	if (comboActionAvailable != null) {
			  		powerLeftButton.Press();
			  	}
				break;
			  
			  case Action.LastAttack:
			  	if (comboActionAvailable != null) {
			  		powerRightButton.Press();
				  }
				break;
			}
			
			return;
		}
		
		AdvanceAICombo();
	}
	
	private void AdvanceAICombo() {
		aiComboActionIndex++;
		// Each step starts from a clean release, so the next Press registers as a new press.
		attackLeftButton.released = attackRightButton.released = powerLeftButton.released = powerRightButton.released = pushButton.released = true;
		attackLeftButton.pressed  = attackRightButton.pressed  = powerLeftButton.pressed  = powerRightButton.pressed  = pushButton.pressed  = false;
		
		if (aiComboActionIndex >= aiCurrentCombo.actions.Length) {
			aiCurrentCombo = null;
			aiDelayTimer = aiDelay;
			return;
		}
		
		aiActionTimer = aiCurrentCombo.actions[aiComboActionIndex].holdButtonTime;
	}
	
	
	/////////////////////////////////////
	// ANIMATION UTIL
	/////////////////////////////////////
	
	private void SetCurrentAnimation(string name) {
		// Builds the variant-suffixed clip name: "attackLeft" with animationVariant 1 becomes
		// "attackLeft01", so every clip in the Animation component must exist with a two-digit
		// suffix.
		currentAnimation = string.Format("{0}{1:00}", name, animationVariant); 
	}
	
	private void AnimationPlay(string name) {
		SetCurrentAnimation(name);
		soldierAnimation.Play(currentAnimation, PlayMode.StopAll);
	}
	
	private void AnimationPlayWithQueued(string name, string queued) {
		SetCurrentAnimation(name);
		soldierAnimation.Play(currentAnimation, PlayMode.StopAll);
		soldierAnimation.PlayQueued(queued);
	}
	
	private void AnimationCrossFade(string name) {
		SetCurrentAnimation(name);
		soldierAnimation.CrossFade(currentAnimation);
	}
	
	private void AnimationCrossFadeQueued(string name) {
		SetCurrentAnimation(name);
		soldierAnimation.CrossFadeQueued(currentAnimation);
	}

	/////////////////////////////////////
	// STRUCTURS & ENUMS
	/////////////////////////////////////
	
	public int KnockedOutCount { get { return knockOutCount; } }
	
	public enum Action {
		None,

		Attack,
		/// <summary>
		/// AttackLeftHigh and LastAttackLeft share one value, so the enum has 14 distinct values
		/// (0-13), which matches the length of the animation lookup arrays.
		/// </summary>
		AttackLeft, AttackLeftLow, AttackLeftMid, LastAttackLeft, AttackLeftHigh = LastAttackLeft,
		AttackRight, AttackRightLow, AttackRightMid, LastAttackRight, AttackRightHigh = LastAttackRight,

		/// <summary>
		/// PowerAttack doubles as PowerAttackLeft and LastAttack as PowerAttackRight. SetAction
		/// relies on this ordering: anything &gt;= PowerAttackLeft up to LastAttack counts as a
		/// power attack.
		/// </summary>
		PowerAttack,  PowerAttackLeft = PowerAttack,
		LastAttack,   PowerAttackRight = LastAttack,

		Block, Push
	}

	[System.Serializable]
	public class ComboAction {
		public Action[] sequence = new Action[4];
		public int amount;

		public int multiplier;
		public GUIContent buttonContent;
		
    private string name;
    public string Name {
      get { return name; }
    }

		[System.NonSerialized]
		public int id;

		// Increments after each combo action is created to vary IDs
    private static int nextFreeId;
		
		public ComboAction() {
			multiplier = 1;
			// IDs are assigned in construction order and let AddToCombo recognise repeats of the
			// same combo across clones.
			id = nextFreeId++;
			// Serialized fields are not filled in yet when the constructor runs, so name is
			// normally null here. Start copies it later.
			name = buttonContent != null ? buttonContent.text : null;
		}
		
		// Clone
		public ComboAction(ComboAction cloneFrom) {
			// sequence and buttonContent are shared with the source, not copied. Changing the
			// clone's button text in AddToCombo also changes the template's text.
			sequence = cloneFrom.sequence;
			amount = cloneFrom.amount;
			multiplier = cloneFrom.multiplier;
			buttonContent = cloneFrom.buttonContent;
			id = cloneFrom.id;
      name = cloneFrom.name;
		}
		
		// Called from Awake. The buttonContent object is not available when Awake is called (but when the constructor is, interestingly).
		public void Start() {
      // buttonContent must be set in the Inspector or this throws.
      if (name == null) name = buttonContent.text;
		}
	}

	public enum AIStickBehavior {
		BackAndForth,
		MatchOpponentAlways,
		MatchOpponentWhenNotAttacking
	}

	[System.Serializable]
	public class AIAction {
		// The action ...
		public Action action;
		
		// ... and how long to hold on this stick orientation before advancing to the next step.
		public float holdButtonTime;
	}
	
	[System.Serializable]
	public class AICombo {
		public AIAction[] actions = new AIAction[3];
		
		// How many times should this combo counted, when an AI combo is picked at random?
		public int weight;
		
		public State[] dontPickIfOpponentIs;
	}
	
	[System.Serializable]
	public class Button {
		public bool					enabled = true;
		public GUIContent			content;

		// These are set automatically and cannot be configured in the Inspector.
		[System.NonSerialized]
		public bool					pressed;
		[System.NonSerialized]
		public bool					released;
		[System.NonSerialized]
		public Rect					position;
		
		public Button() { }
		public Button(Rect position) : this() { this.position = position; }

		/// <summary>
		/// A press only registers after a release. Holding a finger down therefore keeps pressed
		/// true but cannot re-trigger once the code clears pressed.
		/// </summary>
		public void Press() {
			if (pressed == false && released) {
				pressed = true;
				released = false;
			}
		}
		
		public void Update() {
			// Don't update invisible buttons.
			if (!enabled) return;

			// Check all touch events to see whether this button is pressed or not.
			for (int i = 0; i < Input.touchCount; i++) {
				Vector2 position = Input.GetTouch(i).position;
				// Touch coordinates have their origin at the bottom left, while GUI rects have it
				// at the top left, so y is flipped before the hit test.
				Vector2 fixedPosition = new Vector2(position.x, Screen.height - position.y);
				if (this.position.Contains(fixedPosition)) {
					Press();
					return;
				}
			}
			// Reached only when no touch is inside the rect. A disabled button returns earlier and
			// keeps its old state.
			pressed = false;
			released = true;
		}
		
		public void OnGUI() {
			if (!enabled) return;
			GUI.Box(position, content);
		}
	}
	
	private enum StickOrientation {
		LeftHigher, Level, RightHigher
	}
	
	public enum State {
		Waiting,
		Idle, Attacking, Blocking, Pushing, PowerAttacking,
		Stunned,
		KnockedOut, GettingUp
	}
}
