/*
 * Holds trigger category names as string constants, each equal to its own member name.
 */
namespace RalveZa.TriggerSystem.Bridge
{
	/// <summary>
	/// Class that represents the Trigger categories as constants
	/// </summary>
	public static class TriggerCateogy
	{
		/// <summary>
		/// Being const, these values are copied into every assembly compiled against them, so
		/// changing a string requires rebuilding those assemblies.
		/// </summary>
		public const string Ftue = "Ftue";
		public const string Camera = "Camera";
		public const string Event = "Event";
		public const string UI = "UI";
		public const string AI = "AI";
		public const string Commands = "Commands";
		public const string Tile = "Tile";
		public const string Unit = "Unit";
		public const string Sound = "Sound";
		public const string Video = "Video";
		public const string Player = "Player";
		public const string User = "User";
		public const string General = "General";
		public const string Building = "Building";
		public const string Match = "Match";
		public const string Entity = "Entity";
		public const string Code = "Code";
		public const string Math = "Math";
		/// <summary>
		/// This constant shares its name with the RalveZa.Team enum, so inside this class the bare
		/// name Team refers to the string, not the enum.
		/// </summary>
		public const string Team = "Team";
		public const string Trigger = "Trigger";
		public const string Objectives = "Objectives";
		public const string Inventory = "Inventory";
		public const string Garage = "Garage";
		public const string Deprecated = "Deprecated";
		public const string Numbers = "Numbers";
		public const string Booleans = "Booleans";
		public const string Strings = "Strings";

	}
}
