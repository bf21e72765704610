// Stand-in for Unity's device facts and services (SystemInfo, Handheld): a stable per-machine device id, the host's OS, and movies that just print.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class SystemInfo
	{
		private static string deviceId;

		/// <summary>Stable per machine: a hash of /etc/machine-id when present, else of the machine and user names.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (deviceId == null)
				{
					string seed = Environment.MachineName + "|" + Environment.UserName;
					try
					{
						if (File.Exists("/etc/machine-id"))
						{
							seed = File.ReadAllText("/etc/machine-id").Trim();
						}
					}
					catch (Exception)
					{
					}
					byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes("RalveZa|" + seed));
					deviceId = Convert.ToHexString(hash).ToLowerInvariant();
				}
				return deviceId;
			}
		}

		public static string operatingSystem
		{
			get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; }
		}

		/// <summary>
		/// Always "Headless", unlike Unity, which reports the hardware model.
		/// </summary>
		public static string deviceModel
		{
			get { return "Headless"; }
		}

		public static bool supportsImageEffects
		{
			get { return true; }
		}
	}

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Console.Out.WriteLine("Handheld.PlayFullScreenMovie: " + path);
			return true;
		}

		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			return PlayFullScreenMovie(path, bgColor, controlMode, FullScreenMovieScalingMode.AspectFit);
		}

		public static bool PlayFullScreenMovie(string path, Color bgColor)
		{
			return PlayFullScreenMovie(path, bgColor, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit);
		}

		public static bool PlayFullScreenMovie(string path)
		{
			return PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit);
		}
	}

	public enum FullScreenMovieControlMode
	{
		Full = 0,
		Minimal = 1,
		CancelOnInput = 2,
		Hidden = 3
	}

	public enum FullScreenMovieScalingMode
	{
		None = 0,
		AspectFit = 1,
		AspectFill = 2,
		Fill = 3
	}

	/// <summary>Editor drawing helpers: nothing is drawn.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		public static void DrawSphere(Vector3 center, float radius)
		{
		}

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}
	}

	/// <summary>Immediate-mode GUI: nothing is drawn.</summary>
	public static class GUI
	{
		public static void Label(Rect position, string text)
		{
		}
	}
}
