/*
 * Stays disabled until the game state calls Activate, which stores the result text and lays out
 * the box and button rectangles once, for the screen size at that moment. While enabled, Update
 * hit-tests the first touch against those rectangles and OnGUI draws the texture, the text and the
 * three labels in the same places, so a touch lands on exactly what is drawn.
 */
using UnityEngine;

/*
Game-over box shared by the events: shows the result with three buttons, and sends the touched
button's message up to the game state it sits under.
*/
public class RecapMenu : MonoBehaviour
{
	// public
	public Texture boxTexture;
	public GUIStyle textStyle;
	
	// private
	string text;
	Rect boxPos;
	Rect textPos;
	Rect playAgainPos;
	Rect bragPos;
	Rect mainMenuPos;
	
	// Unity calls Reset() when the script is added to a game object in the editor.
	void Reset ()
	{
		boxTexture = null;
		textStyle = new GUIStyle ();
	}
	
	// Hidden until the game state activates it
	void Awake ()
	{
		enabled = false;
	}
	
	// Called on iOS/Android Update
	void Update ()
	{
		Vector2 touch = MobileHelper.GetFirstTouchPosition ();
		// At most one button fires per frame, tested in this order; Brag and Main Menu leave the
		// box enabled.
		if (playAgainPos.Contains (touch))
		{
			// the box closes for the next run
			enabled = false;
			SendMessageUpwards ("RecapPlayAgain");
		}
		else if (bragPos.Contains (touch))
			SendMessageUpwards ("RecapBrag");
		else if (mainMenuPos.Contains (touch))
			SendMessageUpwards ("RecapMainMenu");
	}
	
	void OnGUI ()
	{
		// The texture is drawn only in the repaint pass, while the labels are issued for every GUI
		// event.
		if (Event.current.type == EventType.Repaint)
			Graphics.DrawTexture (boxPos, boxTexture);
		GUI.Label (textPos, text, textStyle);
		GUI.Label (playAgainPos, "Play Again", textStyle);
		GUI.Label (bragPos, "Brag", textStyle);
		GUI.Label (mainMenuPos, "Main Menu", textStyle);
	}
	
	/*
	Called by the game state when the game is over; the box fills the middle of the screen, the
	text in its upper part and the three buttons across its bottom third.
	*/
	public void Activate (string text)
	{
		this.text = text;
		enabled = true;
		
		// Screen.width / 2 is integer division. On a 960 x 640 screen the box is 480 x 320 at
		// (240, 160), and the buttons span y 373.3 to 480, with Play Again at x 240 to 400, Brag
		// at 400 to 560 and Main Menu at 560 to 720.
		float width = Screen.width / 2, height = Screen.height / 2;
		boxPos = new Rect (Screen.width / 4, Screen.height / 4, width, height);
		textPos = new Rect (boxPos.x, boxPos.y + height / 6, width, height / 3);
		playAgainPos = new Rect (boxPos.x, boxPos.y + height * 2 / 3, width / 3, height / 3);
		bragPos = new Rect (boxPos.x + width / 3, playAgainPos.y, width / 3, height / 3);
		mainMenuPos = new Rect (boxPos.x + width * 2 / 3, playAgainPos.y, width / 3, height / 3);
	}
}
