// Plain stand-in for the Unity engine: Animation plays named clips of a set length (the host adds
// them), Animator keeps a current state per layer. Nothing is posed: both only keep time.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationState
	{
		public float speed = 1;
		public float time;
		public float length;
		internal bool playing;
	}

	/// <summary>
	/// Playing a clip stops the others; a clip that is already playing is not rewound. A clip
	/// stops when its time reaches its length.
	/// </summary>
	public class Animation : Behaviour
	{
		[System.NonSerialized] internal readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get { return states.TryGetValue(name, out AnimationState s) ? s : null; }
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states.Values)
				{
					if (s.playing)
					{
						return true;
					}
				}
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			return states.TryGetValue(name, out AnimationState s) && s.playing;
		}

		public bool Play(string name)
		{
			if (!states.TryGetValue(name, out AnimationState clip))
			{
				return false;
			}
			foreach (AnimationState s in states.Values)
			{
				if (s != clip)
				{
					s.playing = false;
				}
			}
			if (!clip.playing)
			{
				clip.playing = true;
				clip.time = 0;
			}
			return true;
		}

		public void CrossFade(string name)
		{
			Play(name);
		}

		public void Stop()
		{
			foreach (AnimationState s in states.Values)
			{
				s.playing = false;
			}
		}

		public void Stop(string name)
		{
			if (states.TryGetValue(name, out AnimationState s))
			{
				s.playing = false;
			}
		}

		/// <summary>A clone gets clips of its own, stopped.</summary>
		internal override void CopyFrom(Component original)
		{
			foreach (KeyValuePair<string, AnimationState> clip in ((Animation)original).states)
			{
				states[clip.Key] = new AnimationState { length = clip.Value.length, speed = clip.Value.speed };
			}
		}

		internal override void Tick()
		{
			foreach (AnimationState s in states.Values)
			{
				if (s.playing)
				{
					s.time += Time.deltaTime * s.speed;
					s.playing = s.time < s.length;
				}
			}
		}
	}



	public enum AnimatorCullingMode
	{
		AlwaysAnimate,
		CullCompletely = 2
	}

	public struct AnimatorStateInfo
	{
		internal string name;
		public float normalizedTime { get; internal set; }

		public bool IsName(string stateName)
		{
			return name == stateName;
		}
	}

	/// <summary>Each state is taken to last one second; no state machine or transition is run.</summary>
	public class Animator : Behaviour
	{
		public float speed = 1;
		public bool applyRootMotion;
		public AnimatorCullingMode cullingMode;
		[System.NonSerialized] private readonly Dictionary<int, AnimatorStateInfo> layers = new Dictionary<int, AnimatorStateInfo>();
		[System.NonSerialized] internal readonly List<string> triggers = new List<string>();

		public void Play(string stateName, int layer = 0)
		{
			layers[layer] = new AnimatorStateInfo { name = stateName };
		}

		public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = 0, float normalizedTimeOffset = 0)
		{
			Play(stateName, layer);
		}

		public bool IsInTransition(int layerIndex)
		{
			return false;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return layers.TryGetValue(layerIndex, out AnimatorStateInfo s) ? s : new AnimatorStateInfo();
		}

		public void SetTrigger(string name)
		{
			triggers.Add(name);
		}

		public void Stop()
		{
			layers.Clear();
		}

		internal override void Tick()
		{
			foreach (int layer in new List<int>(layers.Keys))
			{
				AnimatorStateInfo s = layers[layer];
				s.normalizedTime += Time.deltaTime * speed;
				layers[layer] = s;
			}
		}
	}
}
