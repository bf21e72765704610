/*
 * String keys for the main and match dialog containers; each equals its own name.
 */
namespace RalveZa
{
	public static class DialogContainerKeys
	{
		public const string MAIN_DIALOG_CONTAINER = "MAIN_DIALOG_CONTAINER";
		public const string MATCH_DIALOG_CONTAINER = "MATCH_DIALOG_CONTAINER";
	}
}
