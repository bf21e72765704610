// The host's part of Unity for the game, headless: it loads the boot scene ("main", Assets/Scenes/main.scene), runs
// the frames paced to real time, and between frames takes the typed lines of its standard input (HostInput).
//   dotnet run --project Player [-- --frames N | --seconds S]     (no argument: runs until stopped)
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
	/// <summary>How long a typed line waits for the object that it names to be shown.</summary>
	const double InputWaitSeconds = 30;

	static int Main(string[] args)
	{
		long frames = long.MaxValue;
		double seconds = double.MaxValue;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--frames") frames = long.Parse(args[i + 1]);
			else if (args[i] == "--seconds") seconds = double.Parse(args[i + 1], System.Globalization.CultureInfo.InvariantCulture);
		}

		// Typed lines are read as they come; the end of the input does not end the run.
		ConcurrentQueue<string> typed = new ConcurrentQueue<string>();
		new Thread(() =>
		{
			// Its own reader of the input stream: a waiting Console.In would hold the console's lock from the log.
			using (StreamReader input = new StreamReader(Console.OpenStandardInput()))
			{
				string line;
				while ((line = input.ReadLine()) != null)
					typed.Enqueue(line);
			}
		}) { IsBackground = true }.Start();

		Boot();

		// Frames are paced to real time, as on a device: the game's waits and the server's answers share one clock.
		Stopwatch clock = Stopwatch.StartNew();
		string waiting = null;
		long waitingSince = 0;
		for (long frame = 0; frame < frames && clock.Elapsed.TotalSeconds < seconds && !Application.isQuitting; frame++)
		{
			while (waiting != null || typed.TryDequeue(out waiting))
			{
				if (waitingSince == 0)
				{
					Console.WriteLine("> " + waiting);
					waitingSince = frame + 1;
				}
				if (!HostInput.Run(waiting, Console.Out))
				{
					if ((frame + 1 - waitingSince) * EngineLoop.frameDeltaTime < InputWaitSeconds)
						break;
					Console.WriteLine("not shown: " + waiting);
				}
				waiting = null;
				waitingSince = 0;
			}
			EngineLoop.RunFrame();
			int ahead = (int)((frame + 1) * EngineLoop.frameDeltaTime * 1000 - clock.ElapsedMilliseconds);
			if (ahead > 0) Thread.Sleep(ahead);
		}
		Application.Quit();
		return 0;
	}

	/// <summary>What Unity does when the game starts: it loads the boot scene.</summary>
	public static void Boot()
	{
		Application.LoadLevel("main");
	}
}
