// Stand-in for Unity's UnityEngine.PlayerPrefs: int, float and string settings kept in PlayerPrefs.json under Application.persistentDataPath (written by Save, by Application.Quit and at process exit).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private sealed class Entry
		{
			public string type { get; set; }
			public string value { get; set; }
		}

		private static readonly object gate = new object();
		private static Dictionary<string, Entry> values;
		private static string loadedFrom;
		private static bool dirty;
		private static bool exitHooked;

		private static string FilePath
		{
			get { return Path.Combine(EngineLoop.persistentDataPath, "PlayerPrefs.json"); }
		}

		private static Dictionary<string, Entry> Values
		{
			get
			{
				string path = FilePath;
				if (values == null || loadedFrom != path)
				{
					if (values != null && dirty)
					{
						Save();
					}
					values = new Dictionary<string, Entry>();
					loadedFrom = path;
					dirty = false;
					if (File.Exists(path))
					{
						try
						{
							values = JsonSerializer.Deserialize<Dictionary<string, Entry>>(File.ReadAllText(path)) ?? new Dictionary<string, Entry>();
						}
						catch (Exception e)
						{
							Debug.LogWarning("PlayerPrefs: could not read " + path + ": " + e.Message);
						}
					}
					if (!exitHooked)
					{
						exitHooked = true;
						AppDomain.CurrentDomain.ProcessExit += (sender, args) => Save();
					}
				}
				return values;
			}
		}

		private static void Set(string key, string type, string value)
		{
			lock (gate)
			{
				Entry entry = new Entry();
				entry.type = type;
				entry.value = value;
				Values[key] = entry;
				dirty = true;
			}
		}

		private static Entry Get(string key, string type)
		{
			lock (gate)
			{
				Entry entry;
				return Values.TryGetValue(key, out entry) && entry.type == type ? entry : null;
			}
		}

		public static void SetInt(string key, int value)
		{
			Set(key, "int", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			Entry entry = Get(key, "int");
			int value;
			return entry != null && int.TryParse(entry.value, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, "float", value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			Entry entry = Get(key, "float");
			float value;
			return entry != null && float.TryParse(entry.value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Set(key, "string", value ?? "");
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			Entry entry = Get(key, "string");
			return entry != null ? entry.value : defaultValue;
		}

		public static bool HasKey(string key)
		{
			lock (gate)
			{
				return Values.ContainsKey(key);
			}
		}

		public static void DeleteKey(string key)
		{
			lock (gate)
			{
				if (Values.Remove(key))
				{
					dirty = true;
				}
			}
		}

		public static void DeleteAll()
		{
			lock (gate)
			{
				Values.Clear();
				dirty = true;
			}
		}

		public static void Save()
		{
			lock (gate)
			{
				if (values == null || !dirty)
				{
					return;
				}
				try
				{
					Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
					string temporary = loadedFrom + ".tmp";
					File.WriteAllText(temporary, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
					File.Move(temporary, loadedFrom, true);
					dirty = false;
				}
				catch (Exception e)
				{
					Debug.LogWarning("PlayerPrefs: could not write " + loadedFrom + ": " + e.Message);
				}
			}
		}
	}
}
