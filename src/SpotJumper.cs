using System.Runtime.InteropServices;
using UnityEngine;

/*
The spot jump's jumper and its game state: waits for the countdown, falls steered by tilt, opens
the chute on a tap, and lands as near the landing spot as it can.
*/

public class SpotJumper : MonoBehaviour
{
	// JavaBridge methods
	#region JavaBridge methods
	[DllImport ("libjavabridge")]
	private static extern void submitToFacebook(string message);
	#endregion
	
	// public member variables
	public Transform landingSpot;	// the ground is at its height
	public float fallSpeed;			// metres per second in free fall
	public float chuteSpeed;		// metres per second under the open chute
	public float chuteOpenTime;		// seconds for the chute to open
	public float steerSpeed;		// metres per second sideways at full tilt
	public float speedTilt;			// how much a full forward or back tilt changes the fall speed
	
	// private member variables
	enum JumpState { Waiting, FreeFall, Chute, Landed }
	JumpState state;
	Vector3 startPosition;
	float chuteTime;			// seconds since the chute was pulled
	float speedVariance;		// fall speed ratio from the tilt, 1 is normal
	string distanceText;
	bool bragged;
	CountdownMenu countdown;
	RecapMenu recapMenu;
	
	// Unity calls Reset() when the script is added to a game object in the editor.
	void Reset ()
	{
		landingSpot = null;
		fallSpeed = 25.0f;
		chuteSpeed = 6.0f;
		chuteOpenTime = 2.0f;
		steerSpeed = 5.0f;
		speedTilt = 0.5f;
	}
	
	// Called when started
	void Start ()
	{
		// where it waits before every jump
		startPosition = transform.position;
		countdown = GetComponent<CountdownMenu> ();
		recapMenu = GetComponentInChildren<RecapMenu> ();
		Begin ();
	}
	
	// Back to the start, and count down again
	void Begin ()
	{
		transform.position = startPosition;
		state = JumpState.Waiting;
		chuteTime = 0.0f;
		speedVariance = 1.0f;
		countdown.StartCountdown ();
	}
	
	// Called by the countdown to start the fall
	void Go ()
	{
		state = JumpState.FreeFall;
	}
	
	// Called once a frame
	void Update ()
	{
		if (state == JumpState.Waiting || state == JumpState.Landed)
			return;
		
		// a tap pulls the chute
		if (state == JumpState.FreeFall && MobileHelper.GetFirstTouchPosition () != Vector2.zero)
			state = JumpState.Chute;
		if (state == JumpState.Chute)
			chuteTime += Time.deltaTime;
		
		// Tilt, free fall and chute alike: acceleration y from -1 (tilted back) to 1 (tilted
		// forward) makes the fall from 1 - speedTilt to 1 + speedTilt times as fast, and
		// acceleration x moves it sideways. The camera looks along the jumper's right axis, so the
		// screen's right is the jumper's back.
		speedVariance = 1.0f + Mathf.Clamp (Input.acceleration.y, -1.0f, 1.0f) * speedTilt;
		float speed = Mathf.Lerp (fallSpeed, chuteSpeed, ChuteTransitionPercent ()) * speedVariance;
		transform.position -= transform.forward * (Input.acceleration.x * steerSpeed * Time.deltaTime);
		transform.position -= Vector3.up * (speed * Time.deltaTime);
		
		// down?
		if (transform.position.y <= landingSpot.position.y)
		{
			Vector3 landed = transform.position;
			landed.y = landingSpot.position.y;
			transform.position = landed;
			state = JumpState.Landed;
			
			// how far off the spot
			distanceText = Vector3.Distance (landed, landingSpot.position).ToString ("0.0") + " m";
			bragged = false;
			recapMenu.Activate (distanceText);
		}
	}
	
	// Below 1 while the chute opens, 1 or more once open
	public float ChuteTransitionPercent ()
	{
		return chuteTime / chuteOpenTime;
	}
	
	public bool IsFreeFall ()
	{
		return state == JumpState.FreeFall;
	}
	
	// 1 at the normal fall speed, above 1 faster, below 1 slower
	public float GetSpeedVariance ()
	{
		return speedVariance;
	}
	
	/*
	Called when the play again button is clicked
	*/
	void RecapPlayAgain ()
	{
		Begin ();
	}
	
	/*
	Called when the brag button is clicked
	*/
	void RecapBrag ()
	{
		if (!bragged)
		{
			submitToFacebook ("I just landed " + distanceText + " from the spot");
			bragged = true;
		}
	}
	
	/*
	Called when the main menu button is clicked
	*/
	void RecapMainMenu ()
	{
		Application.LoadLevel ("MainMenuScene");
	}
}
