// Stand-in for Unity's animation types (Animator, AnimatorStateInfo, AnimatorOverrideController, AnimationCurve, Keyframe, Gradient): they keep their parameters and state; curves and gradients evaluate for real.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		private readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		private readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
		private string stateName = "";
		private readonly Dictionary<int, string> stateNames = new Dictionary<int, string>();
		private float stateStartTime;
		/// <summary>The normalized time of the current state up to which its clip's events have been sent.</summary>
		private float eventsSentUpTo = -1f;

		public float speed { get; set; } = 1f;

		/// <summary>A field, as the serialized value that a prefab file sets.</summary>
		public RuntimeAnimatorController runtimeAnimatorController;

		public AnimatorCullingMode cullingMode { get; set; }

		/// <summary>As in Unity, an animator that becomes active starts its state from the beginning, or its controller's default state where that names one.</summary>
		internal override void OnActivated()
		{
			RuntimeAnimatorController controller = Controller();
			if (controller != null && !string.IsNullOrEmpty(controller.defaultState))
				Play(controller.defaultState);
			else
				stateStartTime = Time.time;
		}

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
		}

		public bool GetBool(string name)
		{
			bool value;
			return bools.TryGetValue(name, out value) && value;
		}

		public void SetFloat(string name, float value)
		{
			floats[name] = value;
		}

		public float GetFloat(string name)
		{
			float value;
			return floats.TryGetValue(name, out value) ? value : 0f;
		}

		/// <summary>A trigger starts the state that the controller links it to; one that it does not link stays set as a bool.</summary>
		public void SetTrigger(string name)
		{
			AnimatorLink link = Link(c => c.triggers, name);
			if (link != null)
				Play(link.state);
			else
				bools[name] = true;
		}

		/// <summary>The controller's link from that trigger or state.</summary>
		private AnimatorLink Link(Func<RuntimeAnimatorController, List<AnimatorLink>> links, string name)
		{
			RuntimeAnimatorController controller = Controller();
			return controller == null ? null : links(controller).Find(link => link.name == name);
		}

		/// <summary>The controller that holds the states (an override controller's own one, when it names one).</summary>
		private RuntimeAnimatorController Controller()
		{
			AnimatorOverrideController overrides = runtimeAnimatorController as AnimatorOverrideController;
			return overrides != null && overrides.runtimeAnimatorController != null ? overrides.runtimeAnimatorController : runtimeAnimatorController;
		}

		/// <summary>
		/// Each frame after Update, as Unity's: the current state's clip sends the events that its time has passed to the
		/// object's components, and a state whose clip has ended goes on to the state that the controller links it to.
		/// </summary>
		internal void Advance()
		{
			RuntimeAnimatorController controller = Controller();
			if (controller == null)
				return;
			string state = stateName;
			float time = (Time.time - stateStartTime) * speed;
			foreach (AnimatorClipEvent clipEvent in controller.events)
			{
				if (clipEvent.state == state && clipEvent.time > eventsSentUpTo && clipEvent.time <= time && stateName == state)
					gameObject.SendMessage(clipEvent.function, SendMessageOptions.DontRequireReceiver);
			}
			if (stateName != state)
				return;
			eventsSentUpTo = time;
			AnimatorLink exit = time >= 1f ? Link(c => c.exits, state) : null;
			if (exit != null)
				Play(exit.state);
		}

		public void SetLayerWeight(int layerIndex, float weight)
		{
			layerWeights[layerIndex] = weight;
		}

		public void Play(string stateName)
		{
			Play(stateName, -1, 0f);
		}

		public void Play(string stateName, int layer)
		{
			Play(stateName, layer, 0f);
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
			this.stateName = stateName ?? "";
			stateNames[Animator.StringToHash(this.stateName)] = this.stateName;
			stateStartTime = Time.time - (float.IsInfinity(normalizedTime) ? 0f : normalizedTime);
			eventsSentUpTo = float.IsInfinity(normalizedTime) || normalizedTime <= 0f ? -1f : normalizedTime;
		}

		/// <summary>By the hash of a state name (AnimatorStateInfo.nameHash); a hash never played by name plays an unnamed state.</summary>
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			string name;
			Play(stateNames.TryGetValue(stateNameHash, out name) ? name : "", layer, normalizedTime);
		}

		public void CrossFade(string stateName, float transitionDuration)
		{
			Play(stateName, -1, 0f);
		}

		public void CrossFade(string stateName, float transitionDuration, int layer)
		{
			Play(stateName, layer, 0f);
		}

		public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime)
		{
			Play(stateName, layer, normalizedTime);
		}

		/// <summary>Evaluates the animator at once, its state's time moved on by deltaTime, as the frame loop's pass does.</summary>
		public void Update(float deltaTime)
		{
			stateStartTime -= deltaTime;
			Advance();
		}

		public void Rebind()
		{
			stateName = "";
			stateStartTime = Time.time;
		}

		/// <summary>The current state; its normalizedTime runs as if every clip lasted one second.</summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(stateName, (Time.time - stateStartTime) * speed);
		}

		public static int StringToHash(string name)
		{
			int hash = 17;
			foreach (char c in name ?? "")
			{
				hash = hash * 31 + c;
			}
			return hash;
		}
	}

	public struct AnimatorStateInfo
	{
		private readonly string name;
		private readonly float time;

		internal AnimatorStateInfo(string name, float normalizedTime)
		{
			this.name = name ?? "";
			time = normalizedTime;
		}

		public bool IsName(string name)
		{
			if (name == null)
			{
				return false;
			}
			return name == this.name || name.EndsWith("." + this.name) && this.name.Length > 0;
		}

		public float normalizedTime
		{
			get { return time; }
		}

		public int nameHash
		{
			get { return Animator.StringToHash(name); }
		}
	}

	public enum AnimatorCullingMode
	{
		AlwaysAnimate = 0,
		CullUpdateTransforms = 1,
		CullCompletely = 2
	}

	public class AnimatorOverrideController : RuntimeAnimatorController
	{
		private readonly Dictionary<string, AnimationClip> overrides = new Dictionary<string, AnimationClip>();

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public AnimationClip this[string name]
		{
			get
			{
				AnimationClip clip;
				return overrides.TryGetValue(name, out clip) ? clip : null;
			}
			set { overrides[name] = value; }
		}
	}

	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
			inTangent = 0f;
			outTangent = 0f;
		}

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys ?? new Keyframe[0];
		}

		public AnimationCurve() : this(new Keyframe[0])
		{
		}

		public int length
		{
			get { return keys.Length; }
		}

		/// <summary>Hermite interpolation between the keys around time, clamped at both ends.</summary>
		public float Evaluate(float time)
		{
			if (keys == null || keys.Length == 0)
			{
				return 0f;
			}
			if (time <= keys[0].time)
			{
				return keys[0].value;
			}
			Keyframe last = keys[keys.Length - 1];
			if (time >= last.time)
			{
				return last.value;
			}
			for (int i = 0; i < keys.Length - 1; i++)
			{
				Keyframe a = keys[i];
				Keyframe b = keys[i + 1];
				if (time >= a.time && time <= b.time)
				{
					float span = b.time - a.time;
					if (span <= 0f)
					{
						return b.value;
					}
					float t = (time - a.time) / span;
					float t2 = t * t;
					float t3 = t2 * t;
					float h00 = 2f * t3 - 3f * t2 + 1f;
					float h10 = t3 - 2f * t2 + t;
					float h01 = -2f * t3 + 3f * t2;
					float h11 = t3 - t2;
					float outTangent = float.IsInfinity(a.outTangent) ? 0f : a.outTangent;
					float inTangent = float.IsInfinity(b.inTangent) ? 0f : b.inTangent;
					return h00 * a.value + h10 * span * outTangent + h01 * b.value + h11 * span * inTangent;
				}
			}
			return last.value;
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float slope = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
		}
	}

	public struct GradientColorKey
	{
		public Color color;
		public float time;

		public GradientColorKey(Color col, float time)
		{
			color = col;
			this.time = time;
		}
	}

	public struct GradientAlphaKey
	{
		public float alpha;
		public float time;

		public GradientAlphaKey(float alpha, float time)
		{
			this.alpha = alpha;
			this.time = time;
		}
	}

	[Serializable]
	public class Gradient
	{
		private GradientColorKey[] colorKeyValues = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
		private GradientAlphaKey[] alphaKeyValues = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

		public GradientColorKey[] colorKeys
		{
			get { return colorKeyValues; }
			set { colorKeyValues = value ?? new GradientColorKey[0]; }
		}

		public GradientAlphaKey[] alphaKeys
		{
			get { return alphaKeyValues; }
			set { alphaKeyValues = value ?? new GradientAlphaKey[0]; }
		}

		public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
		{
			this.colorKeys = colorKeys;
			this.alphaKeys = alphaKeys;
		}

		/// <summary>Linear blend between the colour keys and the alpha keys around time.</summary>
		public Color Evaluate(float time)
		{
			Color color = Color.white;
			if (colorKeyValues.Length > 0)
			{
				GradientColorKey[] keys = (GradientColorKey[])colorKeyValues.Clone();
				Array.Sort(keys, (a, b) => a.time.CompareTo(b.time));
				color = keys[keys.Length - 1].color;
				if (time <= keys[0].time)
				{
					color = keys[0].color;
				}
				else
				{
					for (int i = 0; i < keys.Length - 1; i++)
					{
						if (time >= keys[i].time && time <= keys[i + 1].time)
						{
							float span = keys[i + 1].time - keys[i].time;
							color = Color.Lerp(keys[i].color, keys[i + 1].color, span <= 0f ? 1f : (time - keys[i].time) / span);
							break;
						}
					}
				}
			}
			float alpha = 1f;
			if (alphaKeyValues.Length > 0)
			{
				GradientAlphaKey[] keys = (GradientAlphaKey[])alphaKeyValues.Clone();
				Array.Sort(keys, (a, b) => a.time.CompareTo(b.time));
				alpha = keys[keys.Length - 1].alpha;
				if (time <= keys[0].time)
				{
					alpha = keys[0].alpha;
				}
				else
				{
					for (int i = 0; i < keys.Length - 1; i++)
					{
						if (time >= keys[i].time && time <= keys[i + 1].time)
						{
							float span = keys[i + 1].time - keys[i].time;
							alpha = Mathf.Lerp(keys[i].alpha, keys[i + 1].alpha, span <= 0f ? 1f : (time - keys[i].time) / span);
							break;
						}
					}
				}
			}
			color.a = alpha;
			return color;
		}
	}
}
