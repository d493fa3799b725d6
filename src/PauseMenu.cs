using UnityEngine;

/*
Pause button for the fight: a touch on it pauses the game, and the next touch anywhere resumes it.
The game state disables this script once the game is over.
*/
public class PauseMenu : MonoBehaviour
{
	// public
	public Texture pauseTexture;
	public GUIStyle messageStyle;
	
	// private
	PugilGameState gameState;
	Rect buttonPos;
	bool paused;
	
	// Unity calls Reset() when the script is added to a game object in the editor.
	void Reset ()
	{
		pauseTexture = null;
		messageStyle = new GUIStyle ();
	}
	
	// Called when activated on iOS/Android Unity
	void Start ()
	{
		gameState = GameObject.Find ("Game State").GetComponent<PugilGameState> ();
		
		// Top centre, between the health bars and above the match timer
		float size = Screen.height / 14;
		buttonPos = new Rect (Screen.width / 2 - size / 2, 0, size, size);
		paused = false;
	}
	
	// Called on iOS/Android Update
	void Update ()
	{
		Vector2 touch = MobileHelper.GetFirstTouchPosition ();
		if (touch == Vector2.zero)
			return;
		
		if (paused)
		{
			paused = false;
			gameState.Resume ();
		}
		else if (buttonPos.Contains (touch))
		{
			paused = true;
			gameState.Pause ();
		}
	}
	
	void OnGUI ()
	{
		if (Event.current.type == EventType.Repaint)
			Graphics.DrawTexture (buttonPos, pauseTexture);
		if (paused)
			GUI.Label (new Rect (0, Screen.height / 2 - Screen.height / 10, Screen.width, Screen.height / 5), "Paused", messageStyle);
	}
}
