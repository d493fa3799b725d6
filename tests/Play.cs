// Plays the host's scenes with the typed commands a player would use, and keeps what they print.
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public static class Play
{
	public static readonly List<string> printed = new List<string> ();

	public static void Start (string level)
	{
		printed.Clear ();
		Engine.print = printed.Add;
		Program.Register ();
		Engine.Start (level);
	}

	public static void Do (params string[] commands)
	{
		foreach (string command in commands)
			Program.Command (command);
	}

	// A tap: the finger goes down and comes up a frame later.
	public static void Tap (float x, float y)
	{
		Do ("touch " + x + " " + y, "wait 0.04", "release", "wait 0.04");
	}

	// What the last frame drew, a line each.
	public static string Screen ()
	{
		return string.Join ("\n", Engine.screen);
	}

	// Runs the commands and returns what the native bridge printed on the process's output meanwhile.
	public static string Bridge (params string[] commands)
	{
		string path = Path.GetTempFileName ();
		int saved = dup (1);
		using (FileStream file = new FileStream (path, FileMode.Open, FileAccess.Write)) {
			dup2 ((int) file.SafeFileHandle.DangerousGetHandle (), 1);
			try {
				Do (commands);
			} finally {
				dup2 (saved, 1);
				close (saved);
			}
		}
		string text = File.ReadAllText (path);
		File.Delete (path);
		return text;
	}

	[DllImport ("libc")] static extern int dup (int fd);
	[DllImport ("libc")] static extern int dup2 (int fd, int to);
	[DllImport ("libc")] static extern int close (int fd);
}
