// Placeholder until the scene is built.
public static class PugilStickScene
{
	public static void Build ()
	{
	}
}
