// Plain stand-in for the Adjust SDK's AdjustUtil (com.adjust.sdk): only the two enums that the game's settings set from numbers.
namespace com.adjust.sdk
{
	public static class AdjustUtil
	{
		public enum AdjustEnvironment
		{
			Sandbox = 0,
			Production = 1
		}

		public enum LogLevel
		{
			Verbose = 0,
			Debug = 1,
			Info = 2,
			Warn = 3,
			Error = 4,
			Assert = 5
		}
	}
}
