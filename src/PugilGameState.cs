using System;
using System.Runtime.InteropServices;
using UnityEngine;

/*
Script to handle starting and completing the game, determining the next match, etc.
*/

public class PugilGameState : MonoBehaviour
{	
	// JavaBridge methods
	#region JavaBridge methods
	[DllImport ("libjavabridge")]
	private static extern void submitScore(int score, string scoreText, string leaderboard);
	
	[DllImport ("libjavabridge")]
	private static extern void submitToFacebook(string message);
	#endregion
	
	// public member variables
	public Fighter[] opponents;
	public GUIStyle timerStyleBig;
	public GUIStyle timerStyleSmall;  // these are needed to render text on iOS at the proper size
	public AudioClip sound_victory;
	public AudioClip sound_defeat;
	
	// private member variables
	Fighter player;
	PopupMessage popupMessage;
	CountdownMenu countdown;
	RoundPopup roundPopup;
	
	/// <summary>
	/// Both counters start at -1 so that the first increment lands on index 0.
	/// </summary>
	int match;					// current match
	int round;					// current round
	float timer;						// delay between matches
	enum Action { NextRound, NextMatch };	// what to do when the timer goes off
	Action nextAction;
	bool finished;						// game's over
	float elapsedTime;
	int finalTime;				// unformatted
	bool bragged;
	
	// new though a little related member variables
	public PGState	 pgState;	// probably don't need this
	PGState previousState;
	bool isHD;
	
	// Describes the current state of the game
	public enum PGState
	{
		None, Waiting, Fighting, PlayerDown, Finished, Paused
	}

	// Unity calls Reset() when the script is added to a game object in the editor.
	void Reset()
	{
		opponents = new Fighter [0];
	}

	// Called when started iPhone
	public void Start ()
	{
		// check HD
		isHD = true;
		if (Screen.height < 480)
			isHD = false;	
		
		// Find the player... this is probably slow, and ugly
		player = GameObject.Find ("Player").GetComponent<Fighter> ();
		
		// Locate popup message object
		popupMessage = gameObject.GetComponent<PopupMessage>();
		
		// Locate countdown menu
		countdown = gameObject.GetComponent<CountdownMenu>();
		
		// Findout round popup
		roundPopup = gameObject.GetComponent<RoundPopup>();
		
		// Set up
		match = round = -1;
		timer = 0.0f;
		finished = false;
		bragged = false;
		pgState = PGState.Waiting;
		previousState = PGState.None;
		
		// show help first
		// yuck a hook
		ShowHelp sh = gameObject.GetComponent<ShowHelp>();
		// Play is held until help closes. HelpDone then starts the countdown and wakes the first
		// opponent.
		sh.Show (new ShowHelp.DoneShowingCallback (HelpDone));
	}
	
	// Called by Helper Menu when done or timed out
	void HelpDone ()
	{
		// Start countdown
		countdown.enabled = true;
		countdown.StartCountdown ();
		
		// Get something going right away...
		BeginNextMatch();
	}
	
	// Called on iOS/Android Update
	public void Update ()
	{	
		// Don't update while paused
		if (Time.timeScale == 0.0f)
			return;
			
		// Match timer
		if (pgState == PGState.Fighting)
			elapsedTime += Time.deltaTime;
			
		// Delay timer
		if (timer > 0.0f)
		{
			// Wait for it...
			timer -= Time.deltaTime;
				
			// Do button time
			if (timer <= 0.0f)
			{
				// Enough waiting
				timer = 0.0f;
				// timer counts down on game time, so a pending match or round change waits while
				// paused.
				switch (nextAction)
				{
					case Action.NextMatch :
						BeginNextMatch();
						break;
					case Action.NextRound :
						BeginNextRound();
						break;
				}
			}
		}
	}
	
	// Turns hundredths of a second into a string like M:SS:CC
	public static string TimeFormat (int time)
	{
		// Seperate the digits
		int decimals = time % 100;
		int counts = time / 100;	// chops off the decimals
		int minutes = counts / 60;
		int seconds = counts % 60;	// remainder
		
		string text = "";
		if (minutes > 60)	// i don't think we'll ever see this
			text = "A Long Time";
		else
		{
			if (minutes > 0)
			{
				text = minutes + ":";
				if (seconds < 10)
					text += "0";
			}
			
			text += seconds + ":";
			if (decimals < 10)
				text += "0";
			text += decimals;
		}
		
		// Return it
		return text;
	}
	
	/*
	Displays the match timer onscreen.
	*/
	public void DrawTimer ()
	{
		// Display only while playing
		if (pgState == PGState.Fighting || pgState == PGState.Paused || pgState == PGState.PlayerDown)
		{
			// Big or small?
			if (isHD)
			{
				Rect position = new Rect (Screen.width / 2 - 200, Screen.height / 14, 400, Screen.height / 10);	// baaaaaad
				GUI.Label (position, TimeFormat ((int) (elapsedTime * 100.0f)), timerStyleBig);
			}
			else
			{
				Rect position = new Rect (Screen.width / 2 - 200, Screen.height / 14, 400, Screen.height / 10);	// baaaaaad
				GUI.Label (position, TimeFormat ((int) (elapsedTime * 100.0f)), timerStyleSmall);	
			}
		}
	}
	
	// Start the next match
	void BeginNextMatch ()
	{
		// Game over?
		match++;
		// Every opponent has been beaten, so this branch ends the game instead of indexing past
		// the array.
		if (match == opponents.Length)
		{
			// Oh my, no more fighters remain
			pgState = PGState.Finished;
			
			// Disable the pause menu
			PauseMenu pauseMenu = GetComponentInChildren<PauseMenu>();
			pauseMenu.enabled = false;
			
			// Gloat
			popupMessage.ShowMessage ("Victory!", 140.0f, float.PositiveInfinity);
			finished = true;
			bragged = false;
			
			// Submit time
			finalTime = (int) (elapsedTime * 100.0f); // save last time
			string timeStr = TimeFormat (finalTime);
			// The time is submitted in hundredths of a second, so lower scores are better.
			submitScore (finalTime, timeStr, "523324");
			
			// Activate game over message box
			RecapMenu recapMenu = GetComponentInChildren<RecapMenu>();
			recapMenu.Activate (timeStr);
			
			// dramatic
			audio.PlayOneShot (sound_victory);
		}
		else
		{
			// Wake up next fighter
			player.opponent = opponents [match];
			player.opponent.opponent = player;
			// The links are set in both directions so that each fighter knows the other.
			player.opponent.gameObject.SetActiveRecursively (true);
			
			// Begin matches
			round = -1;
			pgState = PGState.Waiting;
		}
	}
	
	// Start the next round
	void BeginNextRound ()
	{
		round++;
		// The clock resets only on round 0 of a match, so elapsed time covers just the current
		// match.
		if (round == 0)
			elapsedTime = 0.0f;
		
		// Begin round
		player.BeginRound ();
		player.opponent.BeginRound ();
		
		// Show the round...
		popupMessage.ShowMessage ("Round " + (round + 1), 140.0f, 2.0f);
		
		// Good to go
		pgState = PGState.Fighting;
	}
	
	// Called when a fighter is knocked out
	public void KnockedOut (Fighter fighter)
	{
		// Next round
		if (fighter.KnockedOutCount >= 3)
		{
			// Still more?
			if (fighter == player)
			{
				// Oh my, the player is out
				pgState = PGState.Finished;
				
				// Disable the pause menu
				PauseMenu pauseMenu = GetComponentInChildren<PauseMenu>();
				pauseMenu.enabled = false;
				
				// Gloat
				popupMessage.ShowMessage ("Defeat!", 140.0f, float.PositiveInfinity);
				finished = true;
				// Setting bragged true on defeat stops RecapBrag from posting a time.
				bragged = true;
				finalTime = (int) (elapsedTime * 100.0f); // save last time
				
				// Activate game over message box
				RecapMenu recapMenu = GetComponentInChildren<RecapMenu>();
				recapMenu.Activate ("Defeat");
					
				audio.PlayOneShot (sound_defeat);
			}
			else
			{
				nextAction = Action.NextMatch;
				// The next match starts after a one second delay, handled in Update.
				timer = 1.0f;
			}
		}
		else
			pgState = PGState.PlayerDown;
	}
	
	// Called by fighter after timer pops
	public void GotUp ()
	{
		// Popup round display info, no no no when last match is done
		if (pgState != PGState.Finished)
			roundPopup.ShowPopup (round + 2);
	}
	
	// Pause/resume toggler
	public void Pause ()
	{
		// Pause saves the state for Resume, so calling Pause twice would save Paused itself.
		previousState = pgState;
		pgState = PGState.Paused;
		
		// Update some stuffs
		Time.timeScale = 0.0f;
	}
	
	public void Resume ()
	{
		pgState = previousState;
		previousState = PGState.None;
		
		// Update some stuffs
		Time.timeScale = 1.0f;
	}
		
	// Convenience method
	public bool IsPausedFinishedOrWaiting () 
	{ 
		if (pgState == PGState.Paused ||
			pgState == PGState.Finished ||
			pgState == PGState.Waiting)
			return true;
		
		return false;
	}
	
	// Called by countdown to signal fight mode
	public void Go ()
	{
		pgState = PGState.Fighting;
		// BeginNextRound sets Fighting as well, so the order of these two lines has no effect.
		BeginNextRound ();
	}
		
	/*
	Called when the play again button is clicked
	*/
	public void RecapPlayAgain ()
	{
		// Load the level again
		Application.LoadLevel ("PugilStick");
	}
	
	/*
	Called when the brag button is clicked
	*/
	public void RecapBrag ()
	{
		if (!bragged)
		{
			// open facebook
			submitToFacebook ("I just beat my opponent in " + TimeFormat (finalTime) + " in Army Ranger Challenge");
			bragged = true;
		}
	}
		
	/*
	Called when the main menu button is clicked
	*/
	public void RecapMainMenu ()
	{
		// Load the main menu again
		Application.LoadLevel ("MainMenuScene");
	}
}
