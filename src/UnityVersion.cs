/*
 * Keeps two fixed engine version strings and converts each to System.Version by cutting it at the
 * first character that is neither a digit nor a dot.
 */
using System;
using System.Text.RegularExpressions;

namespace RalveZa
{
	public class UnityVersion
	{
		public static readonly string localVersion = "4.6.7f1";
		public static readonly string currentVersion = "4.6.7f1";
		
		public static Version GetLocalVersion()
		{
			return new Version(GetParsableVersion(localVersion));
		}
		
		public static Version GetCurrentVersion()
		{
			return new Version(GetParsableVersion(currentVersion));
		}
		
		public static string GetParsableVersion(string version)
		{
			// For example, "4.6.7f1" splits at 'f', leaving "4.6.7".
			string[] parts = Regex.Split(version, @"[^\d\.]");
			if (parts.Length > 0) {
				return parts[0];
			}
			return version;
		}
	}
}
