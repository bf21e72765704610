/*
 * Holds the names of two trigger groups, each equal to its member name.
 */
namespace RalveZa.TriggerSystem.Impl
{
	public static class TriggerGroupNames
	{
		public const string GLOBAL_TRIGGERS = "GLOBAL_TRIGGERS";
		public const string MATCH_TRIGGERS = "MATCH_TRIGGERS";
	}
}
