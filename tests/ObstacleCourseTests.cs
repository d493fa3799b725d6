using System.Linq;
using UnityEngine;
using Xunit;

public class ObstacleCourseTests
{
	static Transform Runner { get { return GameObject.Find ("Runner").transform; } }
	static OCPlayerController Controller { get { return Runner.GetComponent<OCPlayerController> (); } }

	// Runs frame by frame until the runner is past x.
	static void RunTo (float x)
	{
		while (Runner.position.x <= x)
			Play.Do ("wait 0.03");
	}

	static bool Playing (string clip) { return Runner.GetComponent<Animation> ()[clip].enabled; }

	[Fact]
	public void CountdownThenRunJumpSlideHintsRecapAndPlayAgain ()
	{
		Play.Start ("ObstacleCourse");
		Play.Do ("wait 3.9");
		Assert.Equal (new[] { "load ObstacleCourse", "sound sound_321", "sound sound_321", "sound sound_321", "sound sound_go" }, Play.printed);
		Assert.True (Controller.IsWaiting ());
		Assert.Equal (0, Runner.position.x);
		Assert.True (Playing ("idle"));
		Transform[] pieces = GameObject.Find ("Level").GetComponent<LevelRandomizer> ().pieceObjectsB;
		float[] pieceX = pieces.Select (p => p.position.x).ToArray ();
		float prop0X = GameObject.Find ("Prop0").transform.position.x;

		// Go: it sets off and speeds up
		Play.Do ("wait 0.5");
		float x = Runner.position.x, speed = Controller.GetSpeed ();
		Play.Do ("wait 0.5");
		Assert.True (Controller.IsMoving () && Controller.GetSpeed () > speed && Runner.position.x > x);
		Assert.True (Playing ("run"));

		// The first hint flickers from x 16 and holds past x 26
		Assert.True (Runner.position.x < 16);
		Assert.DoesNotContain ("OCUI", Play.Screen ());
		RunTo (16.02f);
		Assert.Contains ("OCUI", Play.Screen ());
		Play.Do ("wait 0.13");
		Assert.DoesNotContain ("OCUI", Play.Screen ());
		RunTo (26.1f);
		Assert.Contains ("OCUI", Play.Screen ());

		// A right-half tap jumps: jump, fly, then run again on landing
		Play.Tap (700, 300);
		Assert.True (Controller.IsJumping () && Runner.position.y > 0 && Playing ("jump"));
		Play.Do ("wait 0.3");
		Assert.True (Controller.GetHangTime () > 0.3f && Playing ("fly"));
		Play.Do ("wait 0.5");
		Assert.False (Controller.IsJumping ());
		Assert.Equal (0, Runner.position.y);
		Assert.True (Playing ("run") && !Playing ("fly"));

		// A left-half tap slides for a while
		Play.Tap (100, 300);
		Assert.True (Playing ("slide") && !Controller.IsJumping ());
		Play.Do ("wait 1");
		Assert.True (Playing ("run") && !Playing ("slide"));

		// What falls behind is moved ahead; the end stops the runner and opens the recap with the time
		RunTo (31);
		Assert.True (GameObject.Find ("Tree0").transform.position.x > Runner.position.x);
		while (!Controller.IsRecapped ())
			Play.Do ("wait 0.03");
		Assert.Contains (Enumerable.Range (0, pieces.Length), i => pieces[i].position.x > pieceX[i] && pieces[i].position.x > Runner.position.x);
		Assert.True (GameObject.Find ("Prop0").transform.position.x > prop0X + 50);
		x = Runner.position.x;
		Play.Do ("wait 0.5");
		Assert.Equal (x, Runner.position.x);
		Assert.True (Playing ("idle"));
		string time = System.Text.RegularExpressions.Regex.Match (Play.Screen (), "boxTexture at .*\n\"(\\d+:\\d\\d)\"").Groups[1].Value;
		Assert.NotEqual ("", time);
		Assert.Equal ("submitToFacebook \"I just ran the obstacle course in " + time + "\"\n", Play.Bridge ("touch 480 420", "wait 0.1", "release", "wait 0.1"));
		Assert.Equal ("", Play.Bridge ("touch 480 420", "wait 0.1", "release", "wait 0.1"));

		// Play Again: back at the start, the countdown, and no hint once the tutorial was cleared
		Play.printed.Clear ();
		Play.Tap (300, 420);
		Assert.True (Controller.IsWaiting ());
		Assert.Equal (0, Runner.position.x);
		Assert.Equal ("sound sound_321", Play.printed.Single ());
		Play.Do ("wait 4");
		while (Runner.position.x <= 80) {
			Play.Do ("wait 0.03");
			Assert.DoesNotContain ("OCUI", Play.Screen ());
		}
	}
}
