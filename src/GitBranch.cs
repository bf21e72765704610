/*
 * Holds a fixed branch name that GameProperties copies into gitBranch.
 */
namespace RalveZa
{
	public class GitBranch
	{
		public static readonly string name = "release-0.6.0-android";
	}
}
