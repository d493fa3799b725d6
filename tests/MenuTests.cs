/*
 * Drives the splash and the main menu through the Play helper, which taps screen points and
 * reports the drawn screen, the printed log of loads and sounds, the bridge output and the loaded
 * level name. Taps at (80, 560) and (880, 560) are the bottom-left and bottom-right corners of a
 * 960 x 640 screen.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void SplashFirstTouchPlaysASoundAndLoadsTheMainMenu ()
	{
		Play.Start ("Loading");
		Play.Do ("wait 0.5");
		Assert.Contains ("loadMenu at (0, 0, 1024, 1024)", Play.Screen ());
		Play.Tap (400, 300);
		// The log keeps order: the splash load, then the tap's button sound, then the next level's
		// load.
		Assert.Equal (new[] { "load Loading", "sound button_select", "load MainMenuScene" }, Play.printed);
	}

	[Fact]
	public void EventButtonsWaitHalfASecondThenOpenTheEventScreenWhosePlayLoadsIt ()
	{
		Play.Start ("MainMenuScene");
		// After 0.3 seconds held, the button's strip is drawn highlighted but the screen has not
		// switched; it switches only after release and another 0.3 seconds.
		Play.Do ("touch 700 290", "wait 0.3");
		// highlighted strip of the pugil stick button, still on the main screen
		Assert.Contains ("mainMenuBG part (0.44, 0.121, 0.394, 0.052) at (554, 266, 403, 53)", Play.Screen ());
		Play.Do ("release", "wait 0.3");
		Assert.StartsWith ("pugilMenuBG", Play.Screen ());
		Play.Tap (200, 330);
		Assert.StartsWith ("pugilMenuIBG", Play.Screen ());
		Play.Tap (80, 560);
		Play.Do ("wait 0.6");
		Assert.StartsWith ("mainMenuBG", Play.Screen ());
		Play.Tap (700, 170);
		Play.Do ("wait 0.6");
		Assert.StartsWith ("obstacleMenuBG", Play.Screen ());
		// The bottom-right Play on an event screen loads that event's level.
		Play.Tap (880, 560);
		Play.Do ("wait 0.6");
		Assert.Equal ("ObstacleCourse", Application.loadedLevelName);
	}

	[Fact]
	public void AboutBackAndContinueCornersSwitchScreensAndPlayOpensTheLeaderboard ()
	{
		Play.Start ("MainMenuScene");
		Play.Tap (900, 40);
		Assert.StartsWith ("aboutGame", Play.Screen ());
		Play.Tap (300, 300);
		Assert.StartsWith ("mainMenuBG", Play.Screen ());
		Play.Tap (80, 560);
		Assert.EndsWith ("aboutRangers part (0, 0.375, 0.938, 0.625) at (0, 0, 960, 640)", Play.Screen ());
		Play.Tap (880, 560);
		Assert.StartsWith ("mainMenuBG", Play.Screen ());
		// Play here sends one launch command over the bridge and leaves the menu level loaded.
		Assert.Equal ("launchOpenFeint\n", Play.Bridge ("touch 880 560", "wait 0.1", "release", "wait 0.1"));
		Assert.Equal ("MainMenuScene", Application.loadedLevelName);
	}

	[Fact]
	public void SpotJumpOnAListedDeviceGoesToTheInvalidScreenWhereOnlyBackWorks ()
	{
		Play.Start ("MainMenuScene");
		// The model is set to one the menu lists, and androidOverride is cleared so the device
		// check is not bypassed.
		iPhoneSettings.model = "HTC Nexus One";
		GameObject.Find ("Main Menu").GetComponent<Menu_Main> ().androidOverride = false;
		Play.Tap (700, 400);
		Play.Do ("wait 0.6");
		Assert.StartsWith ("spotMenuInvalid", Play.Screen ());
		// On the invalid screen neither Play nor the (200, 330) tap changes anything; only Back
		// returns.
		Play.Tap (880, 560);
		Play.Tap (200, 330);
		Play.Do ("wait 0.6");
		Assert.StartsWith ("spotMenuInvalid", Play.Screen ());
		Play.Tap (80, 560);
		Play.Do ("wait 0.6");
		Assert.StartsWith ("mainMenuBG", Play.Screen ());
	}
}
