// Stand-in for Unity's UnityEngine.AudioSource, AudioClip and ParticleSystem: they keep their settings and play state; no sound or particles exist.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		internal AudioClip()
		{
		}

		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }

		public float volume { get; set; } = 1f;

		public bool loop { get; set; }

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = clip != null;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
	}

	/// <summary>
	/// An animator's state machine, art in Unity. A placeholder asset file (Assets/Resources/Animators) lists only what the
	/// game's code waits on: the state that a trigger starts, the state that a state goes on to when its clip ends, and
	/// the animation events that a state's clip sends to its object.
	/// </summary>
	public class RuntimeAnimatorController : ScriptableObject
	{
		/// <summary>The state an animator starts when it becomes active (a clip that plays when its view shows).</summary>
		public string defaultState;
		public System.Collections.Generic.List<AnimatorLink> triggers = new System.Collections.Generic.List<AnimatorLink>();
		public System.Collections.Generic.List<AnimatorLink> exits = new System.Collections.Generic.List<AnimatorLink>();
		public System.Collections.Generic.List<AnimatorClipEvent> events = new System.Collections.Generic.List<AnimatorClipEvent>();
	}

	/// <summary>An animation event: the method that a state's clip calls on its object at that normalized time.</summary>
	[Serializable]
	public class AnimatorClipEvent
	{
		public string state;
		public string function;
		public float time;
	}

	/// <summary>From a trigger or a state (name) to a state.</summary>
	[Serializable]
	public class AnimatorLink
	{
		public string name;
		public string state;
	}

	/// <summary>Emits from Play for its duration (for ever when looping) until Stop; alive while its last particles live (startLifetime); no particles exist.</summary>
	public class ParticleSystem : Component
	{
		private bool emitting;
		private bool everPlayed;
		private float emitStart;
		private float lastEmitEnd = float.NegativeInfinity;

		public bool loop { get; set; } = true;

		public float duration { get; set; } = 5f;

		public float startLifetime { get; set; } = 5f;

		public float emissionRate { get; set; } = 10f;

		public Color startColor { get; set; } = Color.white;

		public bool playOnAwake { get; set; } = true;

		private float EmitEnd()
		{
			if (!emitting)
			{
				return lastEmitEnd;
			}
			return loop ? float.PositiveInfinity : emitStart + duration;
		}

		public bool isPlaying
		{
			get { return emitting && Time.time < EmitEnd(); }
		}

		public bool isStopped
		{
			get { return !IsAlive(false); }
		}

		internal override void OnActivated()
		{
			if (playOnAwake && !everPlayed)
			{
				Play(false);
			}
		}

		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				system.emitting = true;
				system.everPlayed = true;
				system.emitStart = Time.time;
			}
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				if (system.emitting)
				{
					system.lastEmitEnd = Math.Min(Time.time, system.EmitEnd());
					system.emitting = false;
				}
			}
		}

		public void Clear()
		{
			Clear(true);
		}

		public void Clear(bool withChildren)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				system.lastEmitEnd = float.NegativeInfinity;
				if (system.emitting)
				{
					system.emitStart = Time.time;
				}
			}
		}

		public void Simulate(float t)
		{
			Simulate(t, true, true);
		}

		public void Simulate(float t, bool withChildren)
		{
			Simulate(t, withChildren, true);
		}

		public void Simulate(float t, bool withChildren, bool restart)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				system.emitting = true;
				system.everPlayed = true;
				system.emitStart = Time.time - t;
				system.Stop(false);
			}
		}

		public bool IsAlive()
		{
			return IsAlive(true);
		}

		public bool IsAlive(bool withChildren)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				if (Time.time < system.EmitEnd() + system.startLifetime)
				{
					return true;
				}
			}
			return false;
		}

		private ParticleSystem[] Systems(bool withChildren)
		{
			return withChildren && gameObject != null ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
		}
	}
}
