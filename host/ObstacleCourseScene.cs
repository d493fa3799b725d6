// Placeholder until the scene is built.
public static class ObstacleCourseScene
{
	public static void Build ()
	{
	}
}
