using System.Linq;
using UnityEngine;
using Xunit;

public class SpotJumpTests
{
	// The recap's distance text, e.g. "12.3 m".
	static string Distance ()
	{
		return Engine.screen.Select (d => d.what).Single (w => w.EndsWith (" m\""));
	}

	[Fact]
	public void CountdownFallTiltChuteLandingAndPlayAgain ()
	{
		Play.Start ("SpotJump");
		Transform jumper = GameObject.Find ("Jumper").transform, camera = Camera.main.transform;
		Transform balloon = GameObject.Find ("Balloon").transform;
		SpotJumper jump = jumper.GetComponent<SpotJumper> ();
		Play.Do ("wait 1");
		Assert.Contains ("i3 at", Play.Screen ());
		Vector3 start = jumper.position, cameraStart = camera.position;
		Vector3 balloonScale = balloon.localScale, balloonFacing = balloon.forward;

		// "Go" after four seconds: it falls and the camera follows close behind
		Play.Do ("wait 3.5");
		Assert.True (jump.IsFreeFall ());
		Assert.True (jumper.position.y < start.y - 5);
		Assert.True (camera.position.y < cameraStart.y - 5);
		Assert.True ((camera.position - jumper.position).magnitude < 5);

		// tilt: sideways (right on screen is -z here), faster, and the camera aims lower
		Vector3 aim = camera.forward;
		Play.Do ("tilt 0.5 0.5 0", "wait 0.5");
		Assert.True (jumper.position.z < start.z - 1);
		Assert.Equal (1.25f, jump.GetSpeedVariance ());
		Assert.NotEqual (aim, camera.forward);

		// a tap opens the chute; the camera slides from the fall view to the chute view
		Vector3 fallView = camera.position - jumper.position;
		Play.Tap (400, 300);
		Assert.False (jump.IsFreeFall ());
		Assert.InRange (jump.ChuteTransitionPercent (), 0.01f, 0.5f);
		Vector3 midView = camera.position - jumper.position;
		Play.Do ("wait 2");
		Assert.True (jump.ChuteTransitionPercent () >= 1);
		Vector3 chuteView = camera.position - jumper.position;
		Assert.True (Vector3.Distance (fallView, chuteView) > 1);
		Assert.InRange (Vector3.Distance (fallView, midView), 0.01f, Vector3.Distance (fallView, chuteView) - 0.01f);
		Assert.NotEqual (balloonScale, balloon.localScale);
		Assert.NotEqual (balloonFacing, balloon.forward);

		// the landing opens the recap with the distance
		Play.Do ("wait 10");
		string tilted = Distance ();
		Assert.Equal ("submitToFacebook \"I just landed " + tilted.Trim ('"') + " from the spot\"\n", Play.Bridge ("touch 480 420", "wait 0.1", "release", "wait 0.1"));
		Assert.Equal ("", Play.Bridge ("touch 480 420", "wait 0.1", "release", "wait 0.1"));

		// play again: back at the start with the countdown; another tilt lands elsewhere
		Play.Tap (300, 420);
		Assert.Equal (start, jumper.position);
		Assert.DoesNotContain (" m\"", Play.Screen ());
		Play.Do ("tilt -0.5 0 0", "wait 9");
		Assert.Equal (start.y, jumper.position.y + 100, 3);
		Assert.NotEqual (tilted, Distance ());
	}
}
