// The obstacle course: the runner (with the countdown and, below it, the recap) and the level that
// is laid and recycled ahead of it.
using UnityEngine;

public static class ObstacleCourseScene
{
	public static void Build ()
	{
		GameObject runner = Scene.Object ("Runner");
		runner.AddComponent<AudioSource> ();
		Scene.Clips (runner, "idle", "run", "jump", "fly", "slide");
		Scene.Add<OCPlayerAnimation> (runner);
		Scene.Add<CountdownMenu> (runner);
		OCPlayerController controller = Scene.Add<OCPlayerController> (runner);
		Scene.Add<RecapMenu> (Scene.Object ("Recap", runner.transform));

		LevelRandomizer level = Scene.Add<LevelRandomizer> (Scene.Object ("Level"));
		level.player = runner.transform;
		controller.level = level;

		// The lead-in kinds, then five of each of the eleven kinds to shuffle.
		int[] leadIn = { 0, 0, 0, 0, 0, 8, 0, 0, 8, 0, 0 };
		level.pieceObjectsB = new Transform [leadIn.Length + 11 * 5];
		for (int i = 0; i < level.pieceObjectsB.Length; i++) {
			int kind = i < leadIn.Length ? leadIn[i] : (i - leadIn.Length) / 5;
			level.pieceObjectsB[i] = Scene.Object ("Clone" + kind + "_" + i).transform;
		}
		// The piece kinds, as prefabs out of the scene.
		level.pieces = Row ("Piece", 11, 0);
		foreach (Transform piece in level.pieces)
			piece.gameObject.active = false;

		level.trees = Row ("Tree", 10, 0);
		level.props = Row ("Prop", 10, 0);
		level.bgPieces = Row ("Background", 4, 30);
		level.fgPieces = Row ("Foreground", 3, 40);
		level.bbPieces = Row ("Far", 2, 300);
	}

	// count objects named name0, name1... along x from 0, step apart.
	static Transform[] Row (string name, int count, float step)
	{
		Transform[] row = new Transform [count];
		for (int i = 0; i < count; i++) {
			row[i] = Scene.Object (name + i).transform;
			row[i].position = new Vector3 (i * step, 0, 0);
		}
		return row;
	}
}
