/*
 * Shows a full-screen image and goes to "MainMenuScene" with a select sound on the first touch
 * reported by MobileHelper.
 */
using UnityEngine;

public class Loading : MonoBehaviour {
	private Rect loadMenuPos = new Rect();
	
	// Public Variables
	public Texture2D loadMenu;
	public AudioClip button_select;
	
	public void Start () {
		loadMenuPos.x = 0.0f;
		loadMenuPos.y = 0.0f;
		loadMenuPos.width = MobileHelper.GetAdjustedImageWidth();
		loadMenuPos.height = MobileHelper.GetAdjustedImageHeight();
	}	
	
	public void Update () {
		Vector2 touch = MobileHelper.GetFirstTouchPosition();
		// A first-touch position of exactly Vector2.zero counts as no touch.
		if (touch != Vector2.zero) {
			audio.PlayOneShot(button_select);
			Application.LoadLevel("MainMenuScene");
		}
	}

	//-//
	//Function Name - OnGUI
	//Description - General drawing operations
	public void OnGUI ()
	{
		Graphics.DrawTexture(loadMenuPos,loadMenu);
	}
}
