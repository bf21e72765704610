// The host's part of Unity for the game, headless: it creates the boot scene's root (MainRoot), runs the frames, and on
// each Application.LoadLevel* creates that scene's root. Scenes are not files: a root is the scene.
//   dotnet run --project Player [-- --frames N | --seconds S]     (no argument: runs until stopped)
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program
{
	// Scene name → the root's component type and tag, as in GameScene.cs.
	static readonly Dictionary<string, (string type, string tag)> roots = new Dictionary<string, (string, string)>
	{
		["main"] = ("RalveZa.MainRoot", null),
		["ui"] = ("RalveZa.UISceneRoot", null),
		["match"] = ("RalveZa.MatchSceneRoot", "MatchSceneContextView"),
	};

	static int Main(string[] args)
	{
		long frames = long.MaxValue;
		double seconds = double.MaxValue;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--frames") frames = long.Parse(args[i + 1]);
			else if (args[i] == "--seconds") seconds = double.Parse(args[i + 1], System.Globalization.CultureInfo.InvariantCulture);
		}

		Boot();

		// Frames are paced to real time, as on a device: the game's waits and the server's answers share one clock.
		Stopwatch clock = Stopwatch.StartNew();
		for (long frame = 0; frame < frames && clock.Elapsed.TotalSeconds < seconds && !Application.isQuitting; frame++)
		{
			EngineLoop.RunFrame();
			int ahead = (int)((frame + 1) * EngineLoop.frameDeltaTime * 1000 - clock.ElapsedMilliseconds);
			if (ahead > 0) Thread.Sleep(ahead);
		}
		Application.Quit();
		return 0;
	}

	/// <summary>
	/// What Unity does when the game starts: from now on each loaded scene gets its root, and the boot scene's root is
	/// created.
	/// </summary>
	public static void Boot()
	{
		EngineLoop.sceneLoaded += (level, additive) => CreateRoot(level);
		CreateRoot("main");
	}

	static void CreateRoot(string level)
	{
		if (!roots.TryGetValue(level, out var root))
			return;
		EngineLoop.CreateSceneRoot(level, Type.GetType(root.type + ", RalveZa", true), root.tag);
	}
}
