using UnityEngine;

/// <summary>
/// Helper class of different utilities to help out with various tasks related to mobile development (Specifically android!)
/// </summary>
public class MobileHelper : MonoBehaviour {
	/// <summary>
	/// Gets an image width for android that is within range of the our current device's screen width!
	/// </summary>
	/// <returns>Our size increase.</returns>
	public static float GetAdjustedImageWidth() {
		// Default for unlisted widths is 8% wider, e.g. 1280 gives 1382.4; the listed widths below
		// override it with fixed sizes.
		float adjustedWidth  =  Screen.width + (Screen.width * .08f);

		switch( Screen.width )
		{
			case 480:
				adjustedWidth = 512; // Motorola ATRIX
				break;		
			case 800:
				adjustedWidth = 854; // Motorola Droid 4
				break;			
			case 854:
				adjustedWidth = 912; // Samsung Galaxy S2
				break;	
			case 960:
				adjustedWidth = 1024; // Motorola Droid Razr
				break;				
			case 1024:
				adjustedWidth = 1094; // Samsung 24 inch
				break;		
		}
		
		return adjustedWidth;
	}
	
	/// <summary>
	/// Gets an image height for android that is within range of the our current device's screen height!
	/// </summary>
	/// <returns>Our size increase.</returns>
	public static float GetAdjustedImageHeight() {
		// Default for unlisted heights is 40% taller, e.g. 720 gives 1008; the listed heights
		// below override it.
		float adjustedHeight  =  Screen.height + (Screen.height * .4f);

		switch( Screen.height )
		{
			case 320:
				adjustedHeight = 512; // Motorola ATRIX
				break;
			case 480:
				adjustedHeight = 768; // Motorola Droid 4
				break;
			case 600:
				adjustedHeight = 960; // Motorola Droid Razr
				break;						
			case 640:
				adjustedHeight = 1024; // Samsung Galaxy S2
				break;				
		}	
		
		return adjustedHeight;			
	}
	
	/// <summary>
	/// Gets the first touch position IF we have a touch and that touch has a state of TouchPhase.Began!
	/// </summary>
	/// <returns>Touch position if touch is == TouchPhase.Began else Vector2.zero</returns>
	public static Vector2 GetFirstTouchPosition() {
		// Vector2.zero is returned when there is no touch or the first touch did not just begin,
		// so it cannot be told apart from a real touch at (0, 0).
		Vector2 position = Vector2.zero;
		
		if (Input.touchCount > 0) {
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Began) {
				Vector2 touchPosition = touch.position;
				// Touch y is measured from the bottom of the screen, so it is flipped to measure
				// from the top, e.g. y 100 on a 480-high screen gives 380.
				position = new Vector2(touchPosition.x, Screen.height - touchPosition.y);
			}
		}
		
		return position;
	}
}
