
/*
 * Declares the game's logger levels as static readonly LoggerLevel instances, each built once from
 * a name string matching its field, a number and a six-character hex string. Network levels sit at
 * 21 to 23, game systems from 100 to 115, UI at 300 and 301, and PEK at 500; several levels share
 * the same hex string.
 */
namespace RalveZa
{
	public static class GameLoggerLevel
	{
		/// <summary>
		/// As static readonly fields they are created once at type initialization, so every read
		/// returns the same instance.
		/// </summary>
		public static readonly LoggerLevel NETWORK_CALL 			= new LoggerLevel("NETWORK_CALL",			21, "00FFFF");
		public static readonly LoggerLevel NETWORK_RESPONSE 		= new LoggerLevel("NETWORK_RESPONSE",		22, "00FFFF");
		public static readonly LoggerLevel NETWORK_CALL_STATS 		= new LoggerLevel("NETWORK_CALL_STATS",		23, "00FFFF");
		public static readonly LoggerLevel PLAYER_COMMAND 			= new LoggerLevel("PLAYER_COMMAND",			100,"CCFF99");
		public static readonly LoggerLevel PLAYBACK 				= new LoggerLevel("PLAYBACK",				101,"99CC66");
		public static readonly LoggerLevel STATE_MACHINE 			= new LoggerLevel("STATE_MACHINE",			102,"CC99FF");
		public static readonly LoggerLevel SPARK 					= new LoggerLevel("SPARK",					103,"FFCC99");
		public static readonly LoggerLevel INPUT 					= new LoggerLevel("INPUT",					104,"CC33FF");
		public static readonly LoggerLevel DATA_PROVIDER 			= new LoggerLevel("DATA_PROVIDER", 			105,"E1D1C1");
		public static readonly LoggerLevel MATCH_SCENE_LOADER 		= new LoggerLevel("MATCH_SCENE_LOADER", 	106,"E1D1C1");
		public static readonly LoggerLevel FEATURE_UNLOCK 			= new LoggerLevel("FEATURE_UNLOCK", 		108,"6699FF");
		public static readonly LoggerLevel PURCHASE 				= new LoggerLevel("PURCHASE",				109,"FFCC99");
		public static readonly LoggerLevel PUSH_NOTIFICATIONS 		= new LoggerLevel("PUSH_NOTIFICATIONS",		110,"FFCC99");
		public static readonly LoggerLevel AUTHENTICATION 			= new LoggerLevel("AUTHENTICATION",			111,"FFCC99");
		public static readonly LoggerLevel BUNDLES 					= new LoggerLevel("BUNDLES",				112,"CC33FF");
		public static readonly LoggerLevel CAMERA 					= new LoggerLevel("CAMERA",					113,"719985");
		public static readonly LoggerLevel BUILD 					= new LoggerLevel("BUILD",					114,"FFFF00");
		public static readonly LoggerLevel UNIT_INVENTORY 			= new LoggerLevel("UNIT_INVENTORY",			115,"E1D1C1");
		
		public static readonly LoggerLevel UI 						= new LoggerLevel("UI", 					300,"6699FF");
		public static readonly LoggerLevel UI_ATLAS 				= new LoggerLevel("UI_ATLAS", 				301,"CC33FF");
		
		public static readonly LoggerLevel PEK 						= new LoggerLevel("PEK", 					500,"AFAFAF");
	}
}
