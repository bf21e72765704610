using System;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Facts about the device and the app build (the "SKU") that are sent with logins, requests and
	/// analytics.
	/// </summary>
	public static class SkuInfoUtil
	{
		/// <summary>
		/// PlayerPrefs key of the device id.
		/// </summary>
		private const string DEVICE_ID_KEY = "sku.device.id";

		/// <summary>
		/// Made once, on first use, and kept in PlayerPrefs, so the id stays the same across runs
		/// until the prefs are cleared.
		/// </summary>
		public static string GetDeviceId()
		{
			string deviceId = PlayerPrefs.GetString(DEVICE_ID_KEY, string.Empty);
			if (string.IsNullOrEmpty(deviceId))
			{
				deviceId = Guid.NewGuid().ToString("N");
				PlayerPrefs.SetString(DEVICE_ID_KEY, deviceId);
				PlayerPrefs.Save();
			}
			return deviceId;
		}

		/// <summary>
		/// The runtime platform's name, for example "Android" or "IPhonePlayer".
		/// </summary>
		public static string GetAppPlatform()
		{
			return Application.platform.ToString();
		}

		public static string GetAppVersion()
		{
			return Application.version;
		}

		/// <summary>
		/// "none" when offline, "wwan" on a carrier data network, "wifi" on a local network.
		/// </summary>
		public static string GetNetworkType()
		{
			switch (Application.internetReachability)
			{
				case NetworkReachability.ReachableViaCarrierDataNetwork:
					return "wwan";
				case NetworkReachability.ReachableViaLocalAreaNetwork:
					return "wifi";
				default:
					return "none";
			}
		}

		public static string GetDeviceModel()
		{
			return SystemInfo.deviceModel;
		}

		public static string GetOsVersion()
		{
			return SystemInfo.operatingSystem;
		}

		/// <summary>
		/// A new dictionary on each call, so callers may add their own keys to it.
		/// </summary>
		public static Dictionary<string, string> GetSkuInfoBlob()
		{
			return new Dictionary<string, string>()
			{
				{"device_id", GetDeviceId()},
				{"device_model", GetDeviceModel()},
				{"os_version", GetOsVersion()},
				{"app_platform", GetAppPlatform()},
				{"app_version", GetAppVersion()},
				{"network_type", GetNetworkType()}
			};
		}
	}
}
