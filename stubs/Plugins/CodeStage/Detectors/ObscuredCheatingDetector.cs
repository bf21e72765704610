// Plain stand-in for CodeStage Anti-Cheat Toolkit's ObscuredCheatingDetector (CodeStage.AntiCheat.Detectors): anti-cheat is not rebuilt; detection starts and never fires, so the callback is never called.
using System;

namespace CodeStage.AntiCheat.Detectors
{
	public class ObscuredCheatingDetector : ActDetectorBase
	{
		public static void StartDetection(Action callback)
		{
		}
	}
}
