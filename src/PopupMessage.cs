using UnityEngine;

/*
Script that receives on-screen messages posted by the game state, such as round numbers and
the final result.
*/

class PopupMessage : MonoBehaviour
{
	// public
	public GUIStyle messageStyle;
	public float fadeRate;	// Color.a per second
	
	// private
	string message;
	float messageTimer;
	float startTime;			// when the message was posted
	float messageYPos;			// message's y position
	Rect messagePos;			// message's current position
	GUIStyle currentMessageStyle;	// fades as we go
	bool showing;				// true if a message is on the screen right now
	
	// Unity calls Reset() when the script is added to a game object in the editor.
	void Reset()
	{
	}
	
	// Called when activated on iOS/Android Unity
	void Awake ()
	{
	}
		
	// Update is called once per frame
	void Update ()
	{
		// showing is cleared every frame and is never set here, so it stays false.
		showing = false;
	}
	
	void OnGUI ()
	{
	}

	/*
	Called by our owner to post a message.
	*/
	public void ShowMessage (string message, float yPos, float time)
	{
	}
	
	void UpdateMessageScale ()
	{
	}

}
