// Stand-in for NGUI's Localization: one language's "key = value" dictionary, loaded through loadFunction or from Resources when the language is set.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Holds the strings of the current language. Setting <see cref="language"/> loads that language's text,
/// NGUI's txt format: one "key = value" line each, "\n" in a value standing for a line break, lines
/// starting with "//" left out. The text comes from <see cref="loadFunction"/> when set (given the
/// language), else from the TextAsset Resources "Localization/&lt;language&gt;" or "&lt;language&gt;".
/// After a load, every UI root gets the OnLocalize message.
/// </summary>
public static class Localization
{
	public delegate byte[] LoadFunction(string path);

	public delegate void OnLocalizeNotification();

	public static LoadFunction loadFunction;

	public static OnLocalizeNotification onLocalize;

	/// <summary>Whether a language has been loaded (the game clears it to force a reload).</summary>
	public static bool localizationHasBeenSet;

	private static Dictionary<string, string> mDictionary = new Dictionary<string, string>();
	private static string mLanguage;

	/// <summary>The strings of the current language by key.</summary>
	public static Dictionary<string, string> dictionary
	{
		get
		{
			return mDictionary;
		}
		set
		{
			mDictionary = value ?? new Dictionary<string, string>();
			localizationHasBeenSet = value != null;
		}
	}

	/// <summary>The current language; setting another one loads it (a language with no text leaves the current one).</summary>
	public static string language
	{
		get
		{
			return mLanguage;
		}
		set
		{
			if (mLanguage == value && localizationHasBeenSet)
			{
				return;
			}
			LoadLanguage(value);
		}
	}

	private static void LoadLanguage(string value)
	{
		if (string.IsNullOrEmpty(value))
		{
			return;
		}
		byte[] bytes = null;
		if (loadFunction != null)
		{
			bytes = loadFunction(value);
		}
		if (bytes == null)
		{
			TextAsset asset = Resources.Load<TextAsset>("Localization/" + value);
			if (asset == null)
			{
				asset = Resources.Load<TextAsset>(value);
			}
			if (asset != null)
			{
				bytes = asset.bytes;
			}
		}
		if (bytes == null)
		{
			return;
		}
		mDictionary = Parse(bytes);
		mLanguage = value;
		localizationHasBeenSet = true;
		UIRoot.Broadcast("OnLocalize");
		if (onLocalize != null)
		{
			onLocalize();
		}
	}

	/// <summary>Reads "key = value" lines; the last of repeated keys wins.</summary>
	private static Dictionary<string, string> Parse(byte[] bytes)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		string text = Encoding.UTF8.GetString(bytes);
		if (text.Length > 0 && text[0] == '\uFEFF')
		{
			text = text.Substring(1);
		}
		foreach (string rawLine in text.Split('\n'))
		{
			string line = rawLine.TrimEnd('\r');
			if (line.Length == 0 || line.StartsWith("//"))
			{
				continue;
			}
			int eq = line.IndexOf('=');
			if (eq <= 0)
			{
				continue;
			}
			string key = line.Substring(0, eq).Trim();
			string val = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
			if (key.Length > 0)
			{
				dict[key] = val;
			}
		}
		return dict;
	}

	/// <summary>The string for the key in the current language, or the key itself when there is none.</summary>
	public static string Get(string key)
	{
		if (string.IsNullOrEmpty(key))
		{
			return null;
		}
		string val;
		if (mDictionary.TryGetValue(key, out val))
		{
			return val;
		}
		return key;
	}

	/// <summary>The string for the key with {0}, {1}... replaced by the arguments.</summary>
	public static string Format(string key, params object[] parameters)
	{
		return string.Format(Get(key), parameters);
	}

	public static bool Exists(string key)
	{
		return !string.IsNullOrEmpty(key) && mDictionary.ContainsKey(key);
	}
}
