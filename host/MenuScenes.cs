// The splash and the main menu scenes.
using UnityEngine;

public static class MenuScenes
{
	/// <summary>
	/// Each scene is one named object holding an audio source and its scene script.
	/// </summary>
	public static void Loading ()
	{
		GameObject splash = Scene.Object ("Loading");
		splash.AddComponent<AudioSource> ();
		Scene.Add<Loading> (splash);
	}

	public static void MainMenu ()
	{
		GameObject menu = Scene.Object ("Main Menu");
		menu.AddComponent<AudioSource> ();
		Scene.Add<Menu_Main> (menu);
	}
}
