/*
 * Maps the running player platform to a build-target name; platforms other than these four players
 * are logged as errors and get an empty string.
 */
using UnityEngine;

namespace RalveZa {
	public class BundleUtil {
		static public string GetRuntimePlaformToBuildTarget(RuntimePlatform platform) {
			switch (platform) {
			case RuntimePlatform.Android:
				return "Android";
			case RuntimePlatform.IPhonePlayer:
				return "iPhone";
			case RuntimePlatform.OSXPlayer:
				return "StandaloneOSXIntel";
			case RuntimePlatform.WindowsPlayer:
				return "StandaloneWindows";
			default:
				Logger.Error("RuntimePlaformToBuildTarget: unknown runtime platform " + platform);
				return string.Empty;
			}
		}
	}
}
