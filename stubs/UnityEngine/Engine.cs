// Stand-in for the engine: the frame loop, level loading, time, input and screen, as the host drives them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static float frameTime = 1f / 30f;
		// Where the engine and the scripts print: each level load, each sound, each print().
		public static Action<string> print = Console.WriteLine;
		// What the last frame drew, in drawing order.
		public static readonly List<Drawn> screen = new List<Drawn>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static string pendingLevel;
		static bool building;

		public static void RegisterLevel(string name, Action builder) { levels[name] = builder; }

		// Starts afresh on the named level, as the engine starts on its first scene.
		public static void Start(string level)
		{
			Time.timeScale = 1;
			Time.time = 0;
			Input.Clear();
			iPhoneSettings.model = "";
			screen.Clear();
			Load(level);
		}

		static void Load(string level)
		{
			pendingLevel = null;
			print("load " + level);
			objects.Clear();
			Application.loadedLevelName = level;
			building = true;
			try { levels[level](); } finally { building = false; }
			foreach (GameObject o in objects.ToArray()) AwakeActive(o);
		}

		// Awake once for every script of an active object (and its children), when it first is.
		internal static void AwakeActive(GameObject o)
		{
			if (building || !o.activeInHierarchy) return;
			foreach (Component c in o.components.ToArray()) {
				Behaviour b = c as Behaviour;
				if (b != null && !b.awoken) { b.awoken = true; Call(b, "Awake"); }
			}
			foreach (Transform child in o.transform.children.ToArray()) AwakeActive(child.gameObject);
		}

		static List<Behaviour> Running()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject o in objects.ToArray())
				foreach (Component c in o.components)
					if (c is Behaviour) list.Add((Behaviour)c);
			return list;
		}

		static bool Runs(Behaviour b) { return b.enabled && b.gameObject.activeInHierarchy && objects.Contains(b.gameObject); }

		static void Each(List<Behaviour> list, string method)
		{
			foreach (Behaviour b in list) if (b.started && Runs(b)) Call(b, method);
		}

		// One frame: Start, Update, the animation advance, LateUpdate, OnGUI (Layout then Repaint),
		// then a level load that was asked for.
		public static void RunFrame()
		{
			Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.NextFrame();
			List<Behaviour> list = Running();
			foreach (Behaviour b in list) if (!b.started && Runs(b)) { b.started = true; Call(b, "Start"); }
			Each(list, "Update");
			foreach (Behaviour b in list) if (b is Animation && Runs(b)) ((Animation)b).Advance(Time.deltaTime);
			Each(list, "LateUpdate");
			Event.current.type = EventType.Layout;
			Each(list, "OnGUI");
			screen.Clear();
			Event.current.type = EventType.Repaint;
			Each(list, "OnGUI");
			if (pendingLevel != null) Load(pendingLevel);
		}

		// Calls a script's method by name, public or not, with no argument or the one given;
		// a script's exception goes on to the caller.
		public static void Call(Component target, string method, object value = null)
		{
			MethodInfo m = Find(target.GetType(), method);
			if (m != null)
				m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new object[] { value }, null);
		}

		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		static MethodInfo Find(Type type, string method)
		{
			string key = type.FullName + "." + method;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (m.Name == method && m.GetParameters().Length <= 1 && m.DeclaringType.Assembly != typeof(Engine).Assembly && found == null) found = m;
			return methods[key] = found;
		}
	}

	// What was drawn: a texture's name or a text, where, from which part of the texture, and its colour.
	public struct Drawn
	{
		public string what;
		public Rect position, source;
		public Color color;
		public override string ToString()
		{
			bool whole = source.x == 0 && source.y == 0 && source.width == 1 && source.height == 1;
			return string.Format("{0}{1} at {2}{3}", what, whole ? "" : " part " + source, position,
				color.a < 1 ? string.Format(" alpha {0:0.##}", color.a) : "");
		}
	}

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1;
		public static float fixedTime { get { return time; } }
	}

	public enum TouchPhase { Began, Stationary, Ended }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	// Touches measure from the bottom-left corner, as on the device.
	public static class Input
	{
		class Finger { public Vector2 position; public TouchPhase phase; public bool fresh = true, lifted; }
		static readonly List<Finger> fingers = new List<Finger>();
		public static Vector3 acceleration;

		public static int touchCount { get { return fingers.Count; } }
		public static Touch GetTouch(int index) { return new Touch { position = fingers[index].position, phase = fingers[index].phase }; }

		// A finger goes down; it is Began on the next frame, then Stationary.
		public static void Press(Vector2 position) { fingers.Add(new Finger { position = position }); }

		// Every finger lifts: Ended on the next frame, then gone.
		public static void ReleaseAll() { foreach (Finger f in fingers) f.lifted = true; }

		internal static void Clear() { fingers.Clear(); acceleration = Vector3.zero; }

		internal static void NextFrame()
		{
			fingers.RemoveAll(f => f.phase == TouchPhase.Ended);
			foreach (Finger f in fingers) {
				f.phase = f.fresh ? TouchPhase.Began : f.lifted ? TouchPhase.Ended : TouchPhase.Stationary;
				f.fresh = false;
			}
		}
	}

	public static class Screen
	{
		public static int width = 960, height = 640;
	}

	public static class iPhoneSettings
	{
		public static string model = "";
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }

		// The level is loaded at the end of the frame.
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
	}

	public enum EventType { Layout, Repaint }

	public class Event
	{
		public static readonly Event current = new Event();
		public EventType type;
	}

	public static class Graphics
	{
		public static void DrawTexture(Rect screenRect, Texture texture)
		{
			DrawTexture(screenRect, texture, new Rect(0, 0, 1, 1), 0, 0, 0, 0, Color.white);
		}

		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder)
		{
			DrawTexture(screenRect, texture, sourceRect, leftBorder, rightBorder, topBorder, bottomBorder, Color.white);
		}

		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Color color)
		{
			GUI.Record(texture == null ? "(no texture)" : texture.name, screenRect, sourceRect, color);
		}
	}

	public class GUIStyleState
	{
		public Color textColor = Color.white;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { normal.textColor = other.normal.textColor; }
	}

	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}

	public static class GUI
	{
		// Only what is drawn in the Repaint call shows.
		internal static void Record(string what, Rect position, Rect source, Color color)
		{
			if (Event.current.type == EventType.Repaint)
				Engine.screen.Add(new Drawn { what = what, position = position, source = source, color = color });
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Record("\"" + text + "\"", position, new Rect(0, 0, 1, 1), style == null ? Color.white : style.normal.textColor);
		}

		public static void Box(Rect position, GUIContent content)
		{
			Record("[" + (content == null ? "" : content.text) + "]", position, new Rect(0, 0, 1, 1), Color.white);
		}
	}
}
