/*
 * Exposes a fixed app identifier and a version string that parses as System.Version.
 */
using System;

namespace RalveZa
{
	public class BundleVersion
	{
		public static readonly string identifier = "com.ralveza.dravavik";
		public static readonly string version = "0.6.0.1178";

		public static Version GetVersion()
		{
			return new Version(version);
		}
	}
}
