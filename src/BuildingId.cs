/// <summary>
/// ID Constants for building needed to prevent use of naked strings leading to bugs or missed instances or no complier warnings
/// </summary>
namespace RalveZa {
    /// <summary>
    /// Constants only, kept as strings so data files can match them.
    /// </summary>
    public class BuildingId {
		/// <summary>
		/// Main headquarters of a player
		/// </summary>
		public const string HQ = "hq";
		/// <summary>
		/// Barracks, used for producing land units
		/// </summary>
		public const string BARRACKS = "barracks";
		/// <summary>
		/// Factory, used for producing mechs.
		/// </summary>
		public const string FACTORY = "factory";
		/// <summary>
		/// Seaport, used for producing naval units
		/// </summary>
		public const string SEAPORT = "seaport";
		/// <summary>
		/// Airport, used for producing air units
		/// </summary>
		public const string AIRPORT = "airport";
    }
}
