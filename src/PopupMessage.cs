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
		messageStyle = new GUIStyle ();
		fadeRate = 1.0f;
	}
	
	// Called when activated on iOS/Android Unity
	void Awake ()
	{
		message = "";
		messageTimer = 0.0f;
		showing = false;
		currentMessageStyle = new GUIStyle (messageStyle);
	}
		
	// Update is called once per frame
	void Update ()
	{
		if (!showing)
			return;
		
		// Wait on game time, so the message waits while paused
		if (messageTimer > 0.0f)
		{
			messageTimer -= Time.deltaTime;
			return;
		}
		
		// Then fade away
		Color color = currentMessageStyle.normal.textColor;
		color.a -= fadeRate * Time.deltaTime;
		if (color.a <= 0.0f)
		{
			color.a = 0.0f;
			showing = false;
		}
		currentMessageStyle.normal.textColor = color;
	}
	
	void OnGUI ()
	{
		if (showing)
			GUI.Label (messagePos, message, currentMessageStyle);
	}

	/*
	Called by our owner to post a message.
	*/
	public void ShowMessage (string message, float yPos, float time)
	{
		this.message = message;
		messageYPos = yPos;
		messageTimer = time;
		startTime = Time.time;
		
		// Start from the style's own colour
		currentMessageStyle = new GUIStyle (messageStyle);
		showing = true;
		UpdateMessageScale ();
	}
	
	// Positions are given for screens under 480 pixels tall and doubled on HD screens
	void UpdateMessageScale ()
	{
		float scale = Screen.height < 480 ? 1.0f : 2.0f;
		messagePos = new Rect (0, messageYPos * scale, Screen.width, 40.0f * scale);
	}

}
