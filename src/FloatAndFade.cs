using UnityEngine;

/*
Script to float the score and numbers and fade them.
*/
class FloatAndFade : MonoBehaviour
{
	// public member variables
	public float speed;
	public float secondsBeforeFade;
	public float fadeRate;
	public new Color color;	// starting color
	
	// private member variables
	Vector3 basePosition;
	float fadeTimer;
	
	// Unity calls Reset() when the script is added to a game object in the editor.
	void Reset()
	{
		speed = 0.01f;
		secondsBeforeFade = 1.0f;
		fadeRate = 0.05f;
		color = Color.white;
	}
	

	// Work everything out before starting
	void Start ()
	{
		// Prep for fading
		basePosition = transform.position;
		// Start captures the editor placement once, and each Run snaps back to it, so repeated
		// runs always float up from the same spot.
		fadeTimer = 0.0f;
		
		// Got no motivation
		enabled = false;
	}
	
	/*
	Update position and fade every frame.
	*/
	void Update ()
	{
		// Update position
		transform.position = new Vector3 (transform.position.x, transform.position.y + speed, transform.position.z);
		
		// update fadder
		fadeTimer -= Time.deltaTime;
		// The object rises during the hold, and fading only begins once secondsBeforeFade has run
		// out.
		if (fadeTimer > 0.0f)
			return;
	
		// do the fade
		if (renderer.material.color.a > 0.0f)
		{
			Color fadeColor = renderer.material.color;
			// fadeRate is subtracted per frame, not per second: at 0.05 a fully opaque number
			// fades out in 20 frames.
			fadeColor.a -= fadeRate;
			if (fadeColor.a < 0.0f)
				fadeColor.a = 0.0f;
			renderer.material.color = fadeColor;
		}
		// forget it			
		else
			enabled = false;
	}
	
	// Other object tells us to run us
	public void Run ()
	{
		// The script stays disabled until Run, so Update costs nothing between shows.
		enabled = true;
		transform.position = basePosition;
		renderer.material.color = color;
		fadeTimer = secondsBeforeFade;
	}
}
