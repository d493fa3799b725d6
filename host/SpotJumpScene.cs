// Placeholder until the scene is built.
public static class SpotJumpScene
{
	public static void Build ()
	{
	}
}
