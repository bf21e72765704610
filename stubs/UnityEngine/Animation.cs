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
		private bool playedFromStart;
		private const string IdleState = "idle";

		public float speed { get; set; } = 1f;

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public AnimatorCullingMode cullingMode { get; set; }

		/// <summary>As in Unity, an animator that becomes active starts its state from the beginning.</summary>
		internal override void OnActivated()
		{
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

		/// <summary>Triggers are kept as bools that stay set (no state machine consumes them).</summary>
		public void SetTrigger(string name)
		{
			bools[name] = true;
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
			playedFromStart = normalizedTime == 0f;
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

		public void Rebind()
		{
			stateName = "";
			stateStartTime = Time.time;
		}

		/// <summary>The current state; its normalizedTime runs as if every clip lasted one second. A state played from
		/// its start plays its clip once and then goes back to "idle", the state that the units' animators rest in
		/// (UnitDeployOrUnloadView waits for it after "deploy"; UnitView and BuildingView wait for "damaged" to end).</summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			if (playedFromStart && (Time.time - stateStartTime) * speed >= 1f)
			{
				stateName = IdleState;
				stateStartTime += 1f / speed;
				playedFromStart = false;
			}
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
