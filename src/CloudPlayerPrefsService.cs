using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Key/value data kept apart from the device's PlayerPrefs, so that the prefs named at Init
	/// (the session token) outlive a reset of the local prefs. The cloud copy is a file of its
	/// own under persistentDataPath. Values are kept as bytes (text as UTF-8, numbers as
	/// invariant text); reads answer through CloudDataReceivedSignal, writes announce themselves
	/// with CloudDataChangedSignal.
	/// </summary>
	public class CloudPlayerPrefsService : ICloudPlayerPrefsService
	{
		public const string CLOUD_FILE_NAME = "cloud_prefs.json";

		[Inject]
		public CloudDataReceivedSignal cloudDataReceivedSignal { get; set; }

		[Inject]
		public CloudDataChangedSignal cloudDataChangedSignal { get; set; }

		/// <summary>
		/// Key to the value's bytes (base64 in the file).
		/// </summary>
		private Dictionary<string, byte[]> cloudValues = new Dictionary<string, byte[]>();

		/// <summary>
		/// Keys asked for before Init finished; answered once it has.
		/// </summary>
		private List<string> pendingRequests = new List<string>();

		public bool ready { get; private set; }

		private string cloudFilePath
		{
			get { return Path.Combine(Application.persistentDataPath, CLOUD_FILE_NAME); }
		}

		public void Init()
		{
			Init(null);
		}

		/// <summary>
		/// Reads the cloud copy, then brings each named pref in step: a pref missing on the device
		/// is restored from the cloud, a pref the device has is written to the cloud.
		/// </summary>
		public void Init(PlayerPrefsCollection playerPrefsCollection = null)
		{
			cloudValues = ReadCloudFile();
			ready = true;

			bool changed = false;
			if (playerPrefsCollection != null)
			{
				changed |= SyncKeys(playerPrefsCollection.strings, (key, text) => PlayerPrefs.SetString(key, text));
				changed |= SyncKeys(playerPrefsCollection.ints, (key, text) => PlayerPrefs.SetInt(key, int.Parse(text, CultureInfo.InvariantCulture)));
				changed |= SyncKeys(playerPrefsCollection.floats, (key, text) => PlayerPrefs.SetFloat(key, float.Parse(text, CultureInfo.InvariantCulture)));
				PlayerPrefs.Save();
			}
			if (changed)
			{
				WriteCloudFile();
				cloudDataChangedSignal.Dispatch();
			}

			List<string> requests = pendingRequests;
			pendingRequests = new List<string>();
			foreach (string key in requests)
			{
				RequestValue(key);
			}
		}

		/// <summary>
		/// Returns whether the cloud copy changed.
		/// </summary>
		private bool SyncKeys<TValueType>(IEnumerable<PlayerPrefsKey<TValueType>> prefKeys, Action<string, string> writeLocal)
		{
			bool changed = false;
			if (prefKeys == null)
			{
				return changed;
			}
			foreach (PlayerPrefsKey<TValueType> prefKey in prefKeys)
			{
				string key = prefKey.key;
				byte[] cloudValue;
				bool inCloud = cloudValues.TryGetValue(key, out cloudValue);
				if (PlayerPrefs.HasKey(key))
				{
					string localText = Convert.ToString(prefKey.GetValue(), CultureInfo.InvariantCulture);
					if (!inCloud || Encoding.UTF8.GetString(cloudValue) != localText)
					{
						cloudValues[key] = Encoding.UTF8.GetBytes(localText);
						changed = true;
					}
				}
				else if (inCloud)
				{
					writeLocal(key, Encoding.UTF8.GetString(cloudValue));
				}
			}
			return changed;
		}

		public void SetString(string key, string value)
		{
			SetBytes(key, value == null ? null : Encoding.UTF8.GetBytes(value));
		}

		public void SetFloat(string key, float value)
		{
			SetString(key, value.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// A null value removes the key.
		/// </summary>
		public void SetBytes(string key, byte[] value)
		{
			if (value == null)
			{
				if (!cloudValues.Remove(key))
				{
					return;
				}
			}
			else
			{
				cloudValues[key] = value;
			}
			WriteCloudFile();
			cloudDataChangedSignal.Dispatch();
		}

		/// <summary>
		/// Answers with CloudDataReceivedSignal; a key the cloud lacks answers with empty data.
		/// </summary>
		public void RequestValue(string key)
		{
			if (!ready)
			{
				pendingRequests.Add(key);
				return;
			}

			byte[] value;
			cloudValues.TryGetValue(key, out value);
			cloudDataReceivedSignal.Dispatch(new CloudData(new iCloudData(key, value)));
		}

		private Dictionary<string, byte[]> ReadCloudFile()
		{
			Dictionary<string, byte[]> values = new Dictionary<string, byte[]>();
			if (!File.Exists(cloudFilePath))
			{
				return values;
			}
			try
			{
				Dictionary<string, byte[]> stored = JsonConvert.DeserializeObject<Dictionary<string, byte[]>>(File.ReadAllText(cloudFilePath));
				if (stored != null)
				{
					values = stored;
				}
			}
			catch (Exception e)
			{
				Logger.Error("CloudPlayerPrefsService : could not read " + cloudFilePath + ": " + e.Message);
			}
			return values;
		}

		private void WriteCloudFile()
		{
			try
			{
				File.WriteAllText(cloudFilePath, JsonConvert.SerializeObject(cloudValues));
			}
			catch (Exception e)
			{
				Logger.Error("CloudPlayerPrefsService : could not write " + cloudFilePath + ": " + e.Message);
			}
		}
	}
}
