// Stand-in for the engine: named animation states that play on game time; nothing is drawn.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default, Once, Loop, ClampForever }
	public enum QueueMode { CompleteOthers, PlayNow }
	public enum PlayMode { StopSameLayer, StopAll }
	public enum AnimationBlendMode { Blend, Additive }

	public class AnimationState
	{
		public string name;
		public float length = 1, time, speed = 1, weight;
		public int layer;
		public bool enabled;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;
		public float normalizedTime { get { return time / length; } set { time = value * length; } }
	}

	// A playing state's time grows by deltaTime x speed each frame; a Once state stops at its end.
	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		readonly List<AnimationState> queued = new List<AnimationState>();
		WrapMode mode;

		public WrapMode wrapMode
		{
			get { return mode; }
			set { mode = value; foreach (AnimationState s in states) s.wrapMode = value; }
		}

		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }

		// An unknown name gives null.
		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			states.Add(new AnimationState { name = newName, length = clip.length, wrapMode = mode });
		}

		public bool Play(string name, PlayMode playMode = PlayMode.StopSameLayer)
		{
			AnimationState state = this[name];
			if (state == null) return false;
			foreach (AnimationState s in states)
				if (s != state && (playMode == PlayMode.StopAll || s.layer == state.layer)) Stop(s);
			if (!state.enabled) state.time = 0;
			state.enabled = true;
			state.weight = 1;
			return true;
		}

		/// <summary>
		/// Switches at once with no fade, unlike Unity, where CrossFade blends the weights over a
		/// default 0.3 seconds.
		/// </summary>
		public void CrossFade(string name) { Play(name); }

		// Restarts the clip at once and returns its state.
		public AnimationState CrossFadeQueued(string name, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers)
		{
			AnimationState state = this[name];
			if (state == null) return null;
			Stop(state);
			Play(name);
			return state;
		}

		// Plays once nothing else in the clip's layer is still before its end.
		public void PlayQueued(string name)
		{
			AnimationState state = this[name];
			if (state != null) queued.Add(state);
			StartQueued();
		}

		public void Blend(string name, float targetWeight = 1)
		{
			AnimationState state = this[name];
			if (state == null) return;
			if (targetWeight > 0 && !state.enabled) { state.time = 0; state.enabled = true; }
			// The weight jumps to the target at once; Unity's Blend fades it there over a fade
			// length.
			state.weight = targetWeight;
		}

		public void Stop() { foreach (AnimationState s in states) Stop(s); queued.Clear(); }

		public void Stop(string name)
		{
			AnimationState state = this[name];
			if (state != null) Stop(state);
		}

		void Stop(AnimationState state) { state.enabled = false; state.time = 0; }

		void StartQueued()
		{
			foreach (AnimationState q in queued.ToArray()) {
				if (states.Exists(s => s != q && s.enabled && s.layer == q.layer && s.time < s.length)) continue;
				queued.Remove(q);
				Play(q.name);
			}
		}

		internal void Advance(float deltaTime)
		{
			foreach (AnimationState s in states) {
				if (!s.enabled) continue;
				s.time += deltaTime * s.speed;
				if (s.wrapMode == WrapMode.Once && s.time >= s.length) Stop(s);
			}
			StartQueued();
		}
	}
}
