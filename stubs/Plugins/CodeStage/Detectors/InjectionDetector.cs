// Plain stand-in for CodeStage Anti-Cheat Toolkit's InjectionDetector (CodeStage.AntiCheat.Detectors): anti-cheat is not rebuilt; detection starts and never fires, so the callback is never called.
using System;

namespace CodeStage.AntiCheat.Detectors
{
	public class InjectionDetector : ActDetectorBase
	{
		public static void StartDetection(Action callback)
		{
		}
	}
}
