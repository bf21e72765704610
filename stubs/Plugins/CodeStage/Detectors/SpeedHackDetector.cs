// Plain stand-in for CodeStage Anti-Cheat Toolkit's SpeedHackDetector (CodeStage.AntiCheat.Detectors): anti-cheat is not rebuilt; detection starts and never fires, so the callback is never called.
using System;

namespace CodeStage.AntiCheat.Detectors
{
	public class SpeedHackDetector : ActDetectorBase
	{
		/// <summary>Checks every interval seconds, would allow maxFalsePositives, and waits coolDown checks: all ignored here.</summary>
		public static void StartDetection(Action callback, float interval, int maxFalsePositives, int coolDown)
		{
		}
	}
}
