using UnityEngine;

/*
Script to display a message on the screen for a few seconds, or until the user taps the screen.
*/
public class ShowHelp : MonoBehaviour
{
	// Object that will use us.  Call this when done waiting.
	public delegate void DoneShowingCallback();
	
	// public
	public Texture helpTexture;
	
	// private
	float timer;
	/// <summary>
	/// The callback is cleared after it fires, so it runs only once per Show.
	/// </summary>
	DoneShowingCallback callback;
	
	// Called when activated on iOS/Android Unity
	public void Start ()
	{
		timer = 0.0f;
	}
	
	// Called on iOS/Android Update
	public void Update ()
	{
		// Disappearizer
		if (timer > 0.0f)
		{
			// Jeez
			timer -= Time.deltaTime;
			
			// Show's over kid
			if (timer <= 0.0f || MobileHelper.GetFirstTouchPosition () != Vector2.zero)
			{
				// Done
				timer = 0.0f;
				
				// Call owner back
				if (callback != null)
				{
					callback ();
					callback = null;
				}
			}
		}
	}
	
	/*
	Also called on iOS/Android Update, but used for OpenGL instead
	*/
	public void OnGUI ()
	{
		// new...
		Color alphaFade = new Color (0.5f, 0.5f, 0.5f, 0.4f);
		
		// Still using the fader
		if (timer > 0.0f)
		{
			// compute center and scale
			float helpHeight = Screen.height / 3;
			// The help box is 2.5 times as wide as it is tall, placed two fifths of the way down
			// the screen.
			float helpWidth = helpHeight * 2.5f;
			Rect helpPos = new Rect (Screen.width / 2 - helpWidth / 2, Screen.height * 2 / 5 - helpHeight / 2,
					helpWidth, helpHeight);		
			
			Graphics.DrawTexture (helpPos, helpTexture, new Rect (0, 23.5f / 256.0f, 151.0f / 256.0f, 60.0f / 256.0f), 0, 0, 0, 0, alphaFade);
		}
	}
	
	// Called by team leader to display the help for eight seconds or until touched
	public void Show (DoneShowingCallback callback)
	{
		// Save callback
		this.callback = callback;
		
		// Setup disappearizer
		timer = 8.0f;
	}
}
