// Plain stand-in for the Google Play OBB Downloader plug-in's GooglePlayDownloader (global namespace): it runs on the engine stand-in's Android, but there is no shared storage for expansion files; the path look-ups answer null and FetchOBB downloads nothing.
using UnityEngine;

public static class GooglePlayDownloader
{
	public static bool RunningOnAndroid()
	{
		return Application.platform == RuntimePlatform.Android;
	}

	/// <summary>The folder that would hold the expansion files: null, there is no shared storage here.</summary>
	public static string GetExpansionFilePath()
	{
		return null;
	}

	/// <summary>The main expansion file in that folder: null, none is ever present.</summary>
	public static string GetMainOBBPath(string expansionFilePath)
	{
		return null;
	}

	/// <summary>The patch expansion file in that folder: null, none is ever present.</summary>
	public static string GetPatchOBBPath(string expansionFilePath)
	{
		return null;
	}

	public static void FetchOBB()
	{
		Debug.Log("GooglePlayDownloader.FetchOBB: plain stand-in, no expansion files to download");
	}
}
