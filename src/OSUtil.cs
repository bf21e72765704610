using UnityEngine;

/// <summary>
/// Helper class to determine the device OS and any additional information
/// </summary>
public static class OSUtil
{
	/// <summary>
	/// Returns the iOS float version number, otherwise returns -1
	/// </summary>
	public static float iOSVersion
	{
		get
		{
			float version = -1;

			// "iPhone OS 9.3" gives 9. On any other OS string the parse usually fails, which gives
			// -1.
			string osStr = SystemInfo.operatingSystem.Replace("iPhone OS ", string.Empty); //"1.2.3"
			int dotIndex = osStr.IndexOf('.');
			string majorStr = dotIndex > 0 ? osStr.Substring(0, dotIndex) : osStr;
			if (!float.TryParse(majorStr, out version)) version = -1;

			return version;
		}
	}
}
