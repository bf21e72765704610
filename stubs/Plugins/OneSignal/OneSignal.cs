// Plain stand-in for the OneSignal SDK's OneSignal (global namespace): push notifications are not rebuilt; only the nested log-level enum and notification delegate that the in-tree OneSignalPlatform interface names.
using System.Collections.Generic;

public static class OneSignal
{
	public enum LOG_LEVEL
	{
		NONE,
		FATAL,
		ERROR,
		WARN,
		INFO,
		DEBUG,
		VERBOSE
	}

	/// <summary>Called with a received notification's message, its extra data, and whether the app was in front.</summary>
	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);
}
