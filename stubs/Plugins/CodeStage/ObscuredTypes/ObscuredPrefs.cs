// Plain stand-in for CodeStage Anti-Cheat Toolkit's ObscuredPrefs (CodeStage.AntiCheat.ObscuredTypes): anti-cheat is not rebuilt, so values are kept in UnityEngine.PlayerPrefs in the clear, under their key with a prefix of their own so that they stay apart from plain PlayerPrefs keys; the crypto key is kept but encrypts nothing.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public static class ObscuredPrefs
	{
		private const string KeyPrefix = "ObscuredPrefs.";

		private static string cryptoKey;

		public static void SetNewCryptoKey(string newKey)
		{
			cryptoKey = newKey;
		}

		public static bool HasKey(string key)
		{
			return PlayerPrefs.HasKey(KeyPrefix + key);
		}

		public static int GetInt(string key)
		{
			return PlayerPrefs.GetInt(KeyPrefix + key);
		}

		public static void SetInt(string key, int value)
		{
			PlayerPrefs.SetInt(KeyPrefix + key, value);
		}

		public static string GetString(string key)
		{
			return PlayerPrefs.GetString(KeyPrefix + key);
		}

		public static void SetString(string key, string value)
		{
			PlayerPrefs.SetString(KeyPrefix + key, value);
		}
	}
}
