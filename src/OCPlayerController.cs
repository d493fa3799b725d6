using System.Runtime.InteropServices;
using UnityEngine;

/*
The obstacle course's runner and its game state: waits for the countdown's "Go", runs along +x
picking up speed, jumps on a right-half tap and slides on a left-half tap, and opens the recap at
the end of the course.
*/
public class OCPlayerController : MonoBehaviour
{
	[DllImport ("libjavabridge")]
	private static extern void submitToFacebook(string message);
	
	// public
	public LevelRandomizer level;
	public float topSpeed;
	public float acceleration;		// speed gained per second until topSpeed
	public float jumpSpeed;			// upward speed at take-off
	public float gravity;
	public float slideTime;
	public float courseLength;		// distance from the start to the end of the course
	
	// private
	enum RunState { Waiting, Running, Recapped };
	RunState runState;
	CountdownMenu countdown;
	Vector3 startPosition;
	float speed;
	bool jumping;
	float upSpeed;
	float hangTime;
	float slideTimer;
	float elapsedTime;
	int finalTime;				// hundredths
	bool bragged;
	
	// Unity calls Reset() when the script is added to a game object in the editor.
	void Reset ()
	{
		level = null;
		topSpeed = 20.0f;
		acceleration = 5.0f;
		jumpSpeed = 10.0f;
		gravity = 30.0f;
		slideTime = 1.0f;
		courseLength = 600.0f;
	}
	
	public void Start ()
	{
		startPosition = transform.position;
		runState = RunState.Waiting;
		
		// Start countdown; its "Go" starts the run
		countdown = GetComponent<CountdownMenu> ();
		countdown.enabled = true;
		countdown.StartCountdown ();
	}
	
	// Called by countdown
	void Go ()
	{
		runState = RunState.Running;
	}
	
	public void Update ()
	{
		if (runState != RunState.Running)
			return;
		
		elapsedTime += Time.deltaTime;
		speed = Mathf.Min (speed + acceleration * Time.deltaTime, topSpeed);
		Vector3 pos = transform.position;
		pos.x += speed * Time.deltaTime;
		
		// A new touch on the ground: right half jumps, left half slides
		Vector2 touch = MobileHelper.GetFirstTouchPosition ();
		if (touch != Vector2.zero && !jumping && slideTimer <= 0.0f)
		{
			if (touch.x >= Screen.width / 2)
			{
				jumping = true;
				upSpeed = jumpSpeed;
				SendMessage ("DidJump");
			}
			else
			{
				slideTimer = slideTime;
				SendMessage ("DidSlide");
			}
		}
		
		if (jumping)
		{
			hangTime += Time.deltaTime;
			upSpeed -= gravity * Time.deltaTime;
			pos.y += upSpeed * Time.deltaTime;
			if (pos.y <= startPosition.y)
			{
				pos.y = startPosition.y;
				jumping = false;
				hangTime = 0.0f;
				SendMessage ("DidLand");
			}
		}
		
		if (slideTimer > 0.0f)
		{
			slideTimer -= Time.deltaTime;
			if (slideTimer <= 0.0f)
				SendMessage ("StopSlide");
		}
		
		transform.position = pos;
		
		// End of the course
		if (pos.x >= startPosition.x + courseLength)
			Finish ();
	}
	
	// Stops the runner on the ground and shows the run's time
	void Finish ()
	{
		runState = RunState.Recapped;
		speed = 0.0f;
		jumping = false;
		hangTime = 0.0f;
		slideTimer = 0.0f;
		Vector3 pos = transform.position;
		pos.y = startPosition.y;
		transform.position = pos;
		SendMessage ("StopAnimations");
		
		finalTime = (int) (elapsedTime * 100.0f);
		bragged = false;
		RecapMenu recapMenu = GetComponentInChildren<RecapMenu> ();
		recapMenu.Activate (PugilGameState.TimeFormat (finalTime));
	}
	
	public bool IsWaiting () { return runState == RunState.Waiting; }
	public bool IsRecapped () { return runState == RunState.Recapped; }
	public bool IsMoving () { return runState == RunState.Running; }
	public bool IsJumping () { return jumping; }
	public float GetSpeed () { return speed; }
	public float GetHangTime () { return hangTime; }
	
	/*
	Called when the play again button is clicked
	*/
	public void RecapPlayAgain ()
	{
		// Lay the level again and go back to the start for a new countdown
		level.Rerandomize ();
		transform.position = startPosition;
		elapsedTime = 0.0f;
		runState = RunState.Waiting;
		countdown.StartCountdown ();
	}
	
	/*
	Called when the brag button is clicked
	*/
	public void RecapBrag ()
	{
		if (!bragged)
		{
			submitToFacebook ("I just ran the obstacle course in " + PugilGameState.TimeFormat (finalTime));
			bragged = true;
		}
	}
	
	/*
	Called when the main menu button is clicked
	*/
	public void RecapMainMenu ()
	{
		Application.LoadLevel ("MainMenuScene");
	}
}
