using UnityEngine;

/*
Script to float the score and numbers and fade them.
This script draws the numbers with OnGUI, as opposed to the FloatAndFade script which supports
a 3-D game object.
*/
public class HitNumber : MonoBehaviour {

	// public member variables
	public Vector2 speed;				// pixels per update
	public float secondsBeforeFade;
	public float fadeRate;
	public Rect basePosition;			// change position in the editor
	public bool red;					// red or blue
	public Texture2D numbersTexture;	// actual texture for the numbers
	
	// private member variables
	Color color;					// starting color
	float fadeTimer;
	Rect currentPosition;			// moves around
	Rect sourceRect;				// which numbers we are using?
	bool isHD;						// device is high definition
	
	
	// Handle resets
	void Reset () {
		secondsBeforeFade = 1.0f;
		fadeRate = 0.05f;
		basePosition = new Rect();
		red = true;
		numbersTexture = null;
	}
	

	// Set initial state
	public void Start () {
		// Check HD
		isHD = true;
		// Screens under 480 pixels tall count as standard definition, and all editor rects and
		// speeds are authored at that size.
		if (Screen.height < 480)
			isHD = false;
			
		// Scale to HD if needed
		if (isHD)
		{
			basePosition.x *= 2;
			basePosition.y *= 2;
			basePosition.width *= 2;
			basePosition.height *= 2;
			// speed is in pixels per frame, so doubling it keeps the drift matching the doubled
			// layout.
			speed *= 2;
		}
		
		// Prep for fading
		fadeTimer = 0.0f;
		color = Color.white;
		
		// Got no motivation
		enabled = false;
	}
	
	/*
	Update position and fade every frame.
	*/
	public void Update () {
		// skip while paused
		if (Time.timeScale == 0.0f)
			return;
			
		// Update position
		currentPosition.y += speed.y;
		currentPosition.x += speed.x;
		
		// update fadder
		fadeTimer -= Time.deltaTime;
		if (fadeTimer > 0.0f)
			return;
	
		// do the fade
		if (color.a > 0.0f)
		{
			// Like the hold timer, the fade is per frame: at 0.05 it takes 20 frames to reach zero
			// alpha.
			color.a -= fadeRate;
			if (color.a < 0.0f)
				color.a = 0.0f;
		}
		// forget it			
		else
			enabled = false;
	}
	
	/*
	Draw the number
	*/
	public void OnGUI () {
		// draw
		Graphics.DrawTexture(currentPosition, numbersTexture, sourceRect, 0, 0, 0, 0, color);
	}
	
	/*
	Other object tells us to run
	*/
	public void Run (int number) {
		// runny run
		enabled = true;
		
		// prep fadder
		currentPosition = basePosition;
		color = Color.white;
		fadeTimer = secondsBeforeFade;
		
		// compute proper texture rectangle 
		number += !red ? 4 : -1;
		sourceRect.width = 70.0f / 256.0f;
		sourceRect.height = 56.0f / 256.0f;
		sourceRect.x = (number % 3) * 70.0f/256.0f;
		// Texture coordinates run bottom-up, so the row offset is taken from the top edge, 1.0.
		sourceRect.y = 1.0f - (((number / 3) * 56.0f) / 256.0f) - sourceRect.height;
	}
}
