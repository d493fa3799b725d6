/*
 * Runs a four-second "3, 2, 1, Go" countdown: StartCountdown arms the timer, Update counts it
 * down, plays a sound and moves to the next state at each whole second, and broadcasts "Go" when
 * it reaches zero. Update also works out how far through the current one-second step the timer is,
 * and OnGUI uses that fraction to grow and fade the matching number image in the centre of the
 * screen. GetTotalPercent exposes the remaining fraction of the whole countdown.
 */
using UnityEngine;

public class CountdownMenu : MonoBehaviour {

	/// <summary>
	/// Three, Two, One and Go each last one second of the four-second timer; None is the state
	/// before the countdown starts and Done the state after it ends, and neither draws anything.
	/// </summary>
	public enum CDState {
		None,
		Three,
		Two,
		One,
		Go,
		Done
	};
	// Member
	private const float timerTotal = 4.0f;
	private CDState cdState;
	private float countTimer;
	/// <summary>
	/// Fraction of the current one-second step already elapsed, from 0 to 1; it drives both the
	/// image size and its alpha.
	/// </summary>
	private float statePercent;
	private Color alphaFade;
	
	// Public members
	public Texture i3, i2, i1, igo;
	
	public AudioClip sound_321;
	public AudioClip sound_go;
	
	public void Awake() {
		countTimer = 0.0f;
		cdState = CDState.None;
		statePercent = 0.0f;
		alphaFade = new Color(0.5f, 0.5f, 0.5f, 0.4f);
	}
	
	public void Update() {
		// Countdown state
		if (countTimer > 0.0f) {
			// The previous value is kept so each threshold fires once, on the frame the timer
			// crosses it. If one long frame crosses several thresholds, all of their sounds play
			// and the last crossing sets the state.
			float oldTimer = countTimer;
			countTimer -= Time.deltaTime;
			
			if ( (oldTimer > 3.0f) && (countTimer <= 3.0f) ) {
				audio.PlayOneShot(sound_321);
				cdState = CDState.Two;
			}

			if ( (oldTimer > 2.0f) && (countTimer <= 2.0f) ) {
				audio.PlayOneShot(sound_321);
				cdState = CDState.One;
			}
			
			if ( (oldTimer > 1.0f) && (countTimer <= 1.0f) ) {
				audio.PlayOneShot(sound_go);
				cdState = CDState.Go;
			}
			
			// Clamp just in case
			if (countTimer <= 0.0f) {
				cdState = CountdownMenu.CDState.Done;
				countTimer = 0.0f;
				BroadcastMessage("Go");
			}
		}
			
		// State based on percent of time per state
		statePercent = 0.0f;
		// For example, at countTimer 3.75 in state Three this gives 1 - 0.75 = 0.25. Any other
		// state leaves it at 0.
		switch(cdState) {
		case CDState.Three:
			statePercent = 1.0f - ((countTimer - 3.0f) / 1.0f);
			break;
		
		case CDState.Two:
			statePercent = 1.0f - ((countTimer - 2.0f) / 1.0f);
			break;
			
		case CDState.One:
			statePercent = 1.0f - ((countTimer - 1.0f) / 1.0f);
			break;
			
		case CDState.Go:
			statePercent = 1.0f - ((countTimer - 0.0f) / 1.0f);
			break;
		}
	}
	
	public void StartCountdown() {
		audio.PlayOneShot(sound_321);
		cdState = CDState.Three;
		countTimer = timerTotal;
	}
	
	/// <summary>
	/// Returns remaining time over the four-second total, for example 2.0 seconds left gives 0.5,
	/// and 0 once the countdown is idle or finished.
	/// </summary>
	public float GetTotalPercent() {
		if (countTimer > 0.0f) {
			return countTimer / timerTotal;
		} else {
			return 0.0f;
		}
	}
	
	public void OnGUI() {
		
		// Nothing is drawn while time is paused.
		if (Time.timeScale == 0.0f) {
			return;
		}
		
		// Screen.height / 3 is integer division, so on a 640-pixel screen the image grows from 0
		// to 213 pixels across each step.
		float size = (Screen.height / 3) * statePercent;
		Rect midScreen = new Rect((Screen.width/2)-(size/2.0f), (Screen.height/2)-(size/2.0f),size,size);
		
		// Fade color in and out
		if (statePercent < 0.25f) {
			alphaFade.a = statePercent / 0.25f;
		} else if (statePercent > 0.75f) {
			alphaFade.a = (1.0f - statePercent) / 0.25f;
		} else {
			alphaFade.a = 1.0f;
		}
		
		// Draw state
		if (Event.current.type == EventType.Repaint) {
			switch (cdState) {
			case CDState.Three:
				Graphics.DrawTexture(midScreen,i3,new Rect(0.0f,0.0f,1.0f,1.0f),0,0,0,0,alphaFade);
				break;
			case CDState.Two:
				Graphics.DrawTexture(midScreen,i2,new Rect(0.0f,0.0f,1.0f,1.0f),0,0,0,0,alphaFade);
				break;
			case CDState.One:
				Graphics.DrawTexture(midScreen,i1,new Rect(0.0f,0.0f,1.0f,1.0f),0,0,0,0,alphaFade);
				break;
			case CDState.Go:
				// The Go image is three times wider. Adding size/2 returns x to the screen centre,
				// and subtracting half the new width centres the wider rect. Each level uses a
				// different third of igo: PugilStick starts at v 0.66, SpotJump at 0.33, and any
				// other level at 0.
				if (Application.loadedLevelName == "PugilStick") {
					midScreen.width *= 3.0f;
					midScreen.x += size / 2.0f;
					midScreen.x -= midScreen.width / 2.0f;
					Graphics.DrawTexture(midScreen,igo,new Rect(0.0f,0.66f,1.0f,0.33f),0,0,0,0,alphaFade);
				} else if (Application.loadedLevelName == "SpotJump") {
					midScreen.width *= 3.0f;
					midScreen.x += size / 2.0f;
					midScreen.x -= midScreen.width / 2.0f;
					Graphics.DrawTexture(midScreen,igo,new Rect(0.0f,0.33f,1.0f,0.33f),0,0,0,0,alphaFade);
				} else {
					midScreen.width *= 3.0f;
					midScreen.x += size / 2.0f;
					midScreen.x -= midScreen.width / 2.0f;
					Graphics.DrawTexture(midScreen,igo,new Rect(0.0f,0.0f,1.0f,0.33f),0,0,0,0,alphaFade);
				}

				break;
			}
		}
	}
}
