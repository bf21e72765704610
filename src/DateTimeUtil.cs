using System;

namespace RalveZa
{
	/// <summary>
	/// Unix time helpers. Times are counted from the epoch in UTC.
	/// </summary>
	public static class DateTimeUtil
	{
		public static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public static long GetMillisecondsSinceEpoch()
		{
			return (long)(DateTime.UtcNow - epoch).TotalMilliseconds;
		}

		public static long GetSecondsSinceEpoch()
		{
			return (long)(DateTime.UtcNow - epoch).TotalSeconds;
		}
	}
}
