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
		Assert.Equal (new[] { "load Loading", "sound button_select", "load MainMenuScene" }, Play.printed);
		Assert.Equal ("MainMenuScene", Application.loadedLevelName);
	}
}
