// Plain stand-in for CodeStage Anti-Cheat Toolkit's detector base (CodeStage.AntiCheat.Detectors): anti-cheat is not rebuilt; a detector is a component with its settings kept and nothing detected.
using UnityEngine;

namespace CodeStage.AntiCheat.Detectors
{
	public abstract class ActDetectorBase : MonoBehaviour
	{
		/// <summary>Whether the detector would remove itself after a detection; kept only.</summary>
		public bool autoDispose = true;

		/// <summary>Whether the detector would survive scene loads; kept only.</summary>
		public bool keepAlive = true;
	}
}
