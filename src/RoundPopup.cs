using UnityEngine;

/*
Script to handle the number that flies around for each round.
*/
public class RoundPopup : MonoBehaviour
{
	// member variables
	int roundNumber;		// if 0, we're not doing anything
	/// <summary>
	/// The one-second timer runs from 1 down to 0. When it reaches 0, Go is broadcast to this
	/// object and its children.
	/// </summary>
	float countTimer;		// also if 0
	float statePercent;		// in 0.0 - 1.0 range
	Color alphaFade;		// only look at alpha, rest is white
	
	// Sounds
	public AudioClip sound_go;
	
	// Images
	public Texture roundNumbersTexture;

	// iPhone and Android
	void Awake ()
	{
		// init
		statePercent = 0.0f;
		countTimer = 0.0f;
		alphaFade = new Color (0.5f, 0.5f, 0.5f, 0.4f);
	}
	
	void Update ()
	{
		// Blow up and disappear
		if (countTimer > 0.0f)
		{
			countTimer -= Time.deltaTime;
			
			// GO!
			if (countTimer <= 0.0f)
			{
				// done for now
				countTimer = 0.0f;
				BroadcastMessage ("Go");
			}
		}
		
		// compute state - affects smooth animation
		statePercent = 1.0f - (countTimer / 1.0f);
	}
			
	/*
	Called by State to show the popup
	*/
	public void ShowPopup (int roundNumber)
	{
		// play sound
		audio.PlayOneShot (sound_go);
		
		// Set numba
		this.roundNumber = roundNumber;
		
		// Set up counters
		countTimer = 1.0f;	// 0.25s grow, 0.5s constant, 0.25s shrink
	}
	
	/*
	OpenGL method to draw the textures & text for the popup
	*/
	public void OnGUI ()
	{
		// no draw while paused
		if (Time.timeScale == 0.0f || countTimer == 0.0f)
			return;
		
		// render msgs
		if (Event.current.type.Equals (EventType.Repaint))
		{
			// compute center and scale
			float size = Screen.height / 3 * statePercent;
			// The rect starts as a square centred on the screen and grows from zero size.
			Rect roundPos = new Rect (Screen.width / 2 - size / 2, Screen.height / 2 - size / 2,
				size, size);
			
			// fade in and out of drawing color
			if (statePercent < 0.25f)
				alphaFade.a = statePercent * 1.0f/0.25f;
			else if (statePercent > 0.75f)
				alphaFade.a = (1.0f - statePercent) * 1.0f/0.25f;
			else
				alphaFade.a = 1.0f;
					
			// select proper number from texture
			switch (roundNumber)
			{
				case 2:
					roundPos.width *= 4.5f;
					// Widening from the centre: shifting by half the square and then back by half
					// the new width keeps the label centred.
					roundPos.x += size / 2.0f;
					roundPos.x -= roundPos.width / 2.0f;
					Graphics.DrawTexture (roundPos, roundNumbersTexture, new Rect (0, 220.0f / 256.0f, 0.6503906f, 36.0f / 256.0f), 0, 0, 0, 0, alphaFade);
					break;
				case 3:
					roundPos.width *= 4.5f;
					roundPos.x += size / 2.0f;
					roundPos.x -= roundPos.width / 2.0f;
					Graphics.DrawTexture (roundPos, roundNumbersTexture, new Rect (0, 184.0f / 256.0f, 0.6503906f, 36.0f / 256.0f), 0, 0, 0, 0, alphaFade);
					break;
				case 4:
					roundPos.width *= 4.5f;
					roundPos.x += size / 2.0f;
					roundPos.x -= roundPos.width / 2.0f;
					Graphics.DrawTexture (roundPos, roundNumbersTexture, new Rect (0, 148.0f / 256.0f, 0.6503906f, 36.0f / 256.0f), 0, 0, 0, 0, alphaFade);
					break;
				case 5:
					// x should be Screen.width / 2 - roundPos.width or so
					// y should be halfway to halfway-height
					roundPos.width *= 4.0f;
					roundPos.height *= 2.0f;
					roundPos.x += size / 2.0f;
					roundPos.x -= roundPos.width / 2.0f;
					// Round 5 is drawn double height, so y is centred again on the screen.
					roundPos.y = Screen.height / 2 - roundPos.height / 2;
					Graphics.DrawTexture (roundPos, roundNumbersTexture, new Rect (0, 84.0f / 256.0f, 0.5253906f, 65.0f / 256.0f), 0, 0, 0, 0, alphaFade);
					break;
			}
		}
	}
}
