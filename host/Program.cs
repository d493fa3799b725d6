// The host: registers the scene builders, starts on the splash and runs frames on typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
	const string usage = "usage: touch X Y | release | tilt X Y Z | wait S | show";

	public static void Main ()
	{
		Register ();
		Engine.Start ("Loading");
		string line;
		while ((line = Console.ReadLine ()) != null)
			Command (line);
	}

	// Every level the scripts load, under its name.
	public static void Register ()
	{
		Engine.RegisterLevel ("Loading", MenuScenes.Loading);
		Engine.RegisterLevel ("MainMenuScene", MenuScenes.MainMenu);
		Engine.RegisterLevel ("PugilStick", PugilStickScene.Build);
		Engine.RegisterLevel ("ObstacleCourse", ObstacleCourseScene.Build);
		Engine.RegisterLevel ("SpotJump", SpotJumpScene.Build);
	}

	// One typed command; X and Y of a touch count pixels from the screen's top-left.
	public static void Command (string line)
	{
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		float[] n = new float [words.Length - 1];
		for (int i = 0; i < n.Length; i++)
			if (!float.TryParse (words[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i]))
				words[0] = "";

		if (words[0] == "touch" && n.Length == 2)
			Input.Press (new Vector2 (n[0], Screen.height - n[1]));
		else if (words[0] == "release" && n.Length == 0)
			Input.ReleaseAll ();
		else if (words[0] == "tilt" && n.Length == 3)
			Input.acceleration = new Vector3 (n[0], n[1], n[2]);
		else if (words[0] == "wait" && n.Length == 1)
			for (int frames = (int) Math.Round (n[0] / Engine.frameTime); frames > 0; frames--)
				Engine.RunFrame ();
		else if (words[0] == "show" && n.Length == 0)
			Show ();
		else
			Engine.print (usage);
	}

	// The last frame's screen, then where each object with a running script stands, as a renderer
	// would show it (with its alpha while it fades), with the clips it plays.
	static void Show ()
	{
		foreach (Drawn drawn in Engine.screen)
			Engine.print ("  " + drawn);
		List<GameObject> shown = new List<GameObject> ();
		foreach (MonoBehaviour script in UnityEngine.Object.FindObjectsOfType (typeof (MonoBehaviour))) {
			GameObject o = script.gameObject;
			if (!script.enabled || shown.Contains (o))
				continue;
			shown.Add (o);
			string line = "  " + o.name + " at " + o.transform.position;
			if (o.transform.eulerAngles != Vector3.zero)
				line += " turned " + o.transform.eulerAngles;
			if (o.transform.localScale != Vector3.one)
				line += " scale " + o.transform.localScale;
			if (script.renderer != null && script.renderer.material.color.a < 1)
				line += " alpha " + Math.Round (script.renderer.material.color.a, 2);
			List<string> playing = new List<string> ();
			Animation animation = o.GetComponentInChildren<Animation> ();
			if (animation != null)
				foreach (AnimationState state in animation)
					if (state.enabled && state.weight > 0)
						playing.Add (state.name);
			Engine.print (line + (playing.Count > 0 ? " playing " + string.Join (", ", playing) : ""));
		}
	}
}
