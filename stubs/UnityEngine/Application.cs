// Stand-in for Unity's UnityEngine.Application: player facts (the platform is Android, the device the game's plug-ins serve) and folders (from EngineLoop), URL opening (printed), quitting, and legacy level loading through EngineLoop.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		private static string loadedLevelNameValue = "";
		private static int loadedLevelValue;

		public static bool isPlaying
		{
			// Always true in this stub, unlike Unity, where it is false in the editor outside play
			// mode.
			get { return true; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static RuntimePlatform platform
		{
			// Always Android in this stub, unlike Unity, which reports the platform the player
			// actually runs on.
			get { return RuntimePlatform.Android; }
		}

		public static string dataPath
		{
			get { return EngineLoop.assetsPath; }
		}

		public static string streamingAssetsPath
		{
			get { return Path.Combine(EngineLoop.assetsPath, "StreamingAssets"); }
		}

		public static string persistentDataPath
		{
			get
			{
				string path = EngineLoop.persistentDataPath;
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string temporaryCachePath
		{
			get
			{
				string path = Path.Combine(Path.GetTempPath(), "RalveZa");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static int targetFrameRate { get; set; } = -1;

		public static string version { get; set; } = "1.0";

		public static string bundleIdentifier { get; set; } = "com.ralveza.game";

		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;

		public static void OpenURL(string url)
		{
			// Only prints the URL, unlike Unity, which opens it.
			Console.Out.WriteLine("Application.OpenURL: " + url);
		}

		/// <summary>True once Quit was called; the player stops running frames then.</summary>
		public static bool isQuitting { get; private set; }

		public static void Quit()
		{
			if (isQuitting)
			{
				return;
			}
			isQuitting = true;
			foreach (Object o in EngineLoop.FindLiveObjects(typeof(MonoBehaviour), false))
			{
				Lifecycle.Send(o, "OnApplicationQuit");
			}
			PlayerPrefs.Save();
		}

		public static int loadedLevel
		{
			get { return loadedLevelValue; }
		}

		public static string loadedLevelName
		{
			get { return loadedLevelNameValue; }
		}

		internal static void SetLoadedLevel(string name, int index)
		{
			loadedLevelNameValue = name ?? "";
			loadedLevelValue = index;
			isQuitting = false;
		}

		public static void LoadLevel(string name)
		{
			EngineLoop.LoadLevel(name, LevelIndex(name), false);
		}

		public static void LoadLevel(int index)
		{
			EngineLoop.LoadLevel(index.ToString(), index, false);
		}

		public static void LoadLevelAdditive(string name)
		{
			EngineLoop.LoadLevel(name, LevelIndex(name), true);
		}

		public static void LoadLevelAdditive(int index)
		{
			EngineLoop.LoadLevel(index.ToString(), index, true);
		}

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			return EngineLoop.LoadLevelAsync(levelName, LevelIndex(levelName), false);
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			return EngineLoop.LoadLevelAsync(index.ToString(), index, false);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			return EngineLoop.LoadLevelAsync(levelName, LevelIndex(levelName), true);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(int index)
		{
			return EngineLoop.LoadLevelAsync(index.ToString(), index, true);
		}

		private static int LevelIndex(string name)
		{
			int index;
			return int.TryParse(name, out index) ? index : 0;
		}
	}

	public enum RuntimePlatform
	{
		OSXPlayer = 1,
		WindowsPlayer = 2,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public enum ThreadPriority
	{
		Low = 0,
		BelowNormal = 1,
		Normal = 2,
		High = 4
	}
}
