using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Receives the Anti-Cheat Toolkit detectors' callbacks on the "AntiCheatToolkit" object that
	/// StartAntiCheatToolkitCommand makes, and reports each detection in the log.
	/// </summary>
	public class AntiCheatable : MonoBehaviour
	{
		/// <summary>
		/// An obscured value was changed in memory from outside the game.
		/// </summary>
		public void OnObscuredCheatingDetected()
		{
			Logger.Warn("AntiCheat: obscured value cheating detected.");
		}

		/// <summary>
		/// Game time runs faster than real time.
		/// </summary>
		public void OnSpeedHackDetected()
		{
			Logger.Warn("AntiCheat: speed hack detected.");
		}

		/// <summary>
		/// A foreign assembly was injected into the game.
		/// </summary>
		public void OnInjectionDetected()
		{
			Logger.Warn("AntiCheat: assembly injection detected.");
		}
	}
}
