// Stand-in for Unity's UnityEngine.Debug: log messages to the console (stdout for logs, stderr for warnings, errors and exceptions); drawing is a no-op.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		private static readonly object gate = new object();

		/// <summary>
		/// Always true in this stub; a Unity release player gives false.
		/// </summary>
		public static bool isDebugBuild
		{
			get { return true; }
		}

		/// <summary>
		/// context is never used; Unity highlights it in the Editor console.
		/// </summary>
		private static void Write(bool error, string prefix, object message, Object context)
		{
			string text = message == null ? "Null" : message.ToString();
			lock (gate)
			{
				if (error)
				{
					Console.Error.WriteLine(prefix + text);
				}
				else
				{
					Console.Out.WriteLine(prefix + text);
				}
			}
		}

		public static void Log(object message)
		{
			Write(false, "", message, null);
		}

		public static void Log(object message, Object context)
		{
			Write(false, "", message, context);
		}

		public static void LogFormat(string format, params object[] args)
		{
			Write(false, "", string.Format(format, args), null);
		}

		public static void LogWarning(object message)
		{
			Write(true, "Warning: ", message, null);
		}

		public static void LogWarning(object message, Object context)
		{
			Write(true, "Warning: ", message, context);
		}

		public static void LogWarningFormat(string format, params object[] args)
		{
			Write(true, "Warning: ", string.Format(format, args), null);
		}

		public static void LogError(object message)
		{
			Write(true, "Error: ", message, null);
		}

		public static void LogError(object message, Object context)
		{
			Write(true, "Error: ", message, context);
		}

		public static void LogErrorFormat(string format, params object[] args)
		{
			Write(true, "Error: ", string.Format(format, args), null);
		}

		public static void LogException(Exception exception)
		{
			Write(true, "Exception: ", exception, null);
		}

		public static void LogException(Exception exception, Object context)
		{
			Write(true, "Exception: ", exception, context);
		}

		public static void DrawLine(Vector3 start, Vector3 end)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
		{
		}
	}
}
