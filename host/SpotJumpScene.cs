// The spot jump: the jumper high above the landing spot, a bit to its side, with the countdown and
// the recap on it, the camera following it, and balloons around the spot.
using UnityEngine;

public static class SpotJumpScene
{
	public static void Build ()
	{
		GameObject spot = Scene.Object ("Landing Spot");

		// The countdown's "Go" reaches only its own object and children, and the recap's buttons
		// go up to the jumper.
		GameObject jumper = Scene.Object ("Jumper");
		jumper.transform.position = new Vector3 (0, 100, 15);
		jumper.AddComponent<AudioSource> ();
		Scene.Add<SpotJumper> (jumper).landingSpot = spot.transform;
		Scene.Add<CountdownMenu> (jumper);
		Scene.Add<RecapMenu> (Scene.Object ("Recap", jumper.transform));

		GameObject camera = Scene.Object ("Main Camera", null, "MainCamera");
		camera.AddComponent<Camera> ();
		Scene.Add<SmoothFollow2> (camera).target = jumper.transform;

		Vector3[] balloons = { new Vector3 (10, 20, -10), new Vector3 (-10, 30, 5), new Vector3 (5, 40, 20) };
		foreach (Vector3 position in balloons)
			Scene.Add<BalloonLife> (Scene.Object ("Balloon")).transform.position = position;
	}
}
