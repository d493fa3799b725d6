// What the editor does when it builds a scene: objects, scripts with their Reset() defaults, and
// named placeholders for the art and sounds that no one has here.
using System;
using System.Reflection;
using UnityEngine;

public static class Scene
{
	public static GameObject Object (string name, Transform parent = null, string tag = null)
	{
		GameObject o = new GameObject (name);
		if (parent != null)
			o.transform.parent = parent;
		if (tag != null)
			o.tag = tag;
		return o;
	}

	// Adds a script as the editor does: Reset() runs, and each empty texture, sound and style
	// field gets a placeholder named after the field.
	public static T Add<T> (GameObject o) where T : Component, new ()
	{
		T c = o.AddComponent<T> ();
		Engine.Call (c, "Reset");
		foreach (FieldInfo f in typeof (T).GetFields (BindingFlags.Public | BindingFlags.Instance)) {
			if (f.GetValue (c) != null)
				continue;
			if (typeof (Texture).IsAssignableFrom (f.FieldType) || f.FieldType == typeof (AudioClip))
				f.SetValue (c, Asset (f.FieldType, f.Name));
			else if (f.FieldType == typeof (GUIStyle))
				f.SetValue (c, new GUIStyle ());
		}
		return c;
	}

	public static UnityEngine.Object Asset (Type type, string name)
	{
		UnityEngine.Object asset = (UnityEngine.Object) Activator.CreateInstance (type);
		asset.name = name;
		return asset;
	}

	// An Animation holding the named clips, each one second long.
	public static Animation Clips (GameObject o, params string[] names)
	{
		Animation animation = o.AddComponent<Animation> ();
		foreach (string name in names)
			animation.AddClip (new AnimationClip { name = name }, name);
		return animation;
	}
}
