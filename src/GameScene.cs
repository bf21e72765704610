/*
 * Declares fixed Scene instances, one per game scene, each built from a name, a distinct integer
 * and a folder path; MATCH alone passes a fourth string.
 */
namespace RalveZa
{
	public class GameScene
	{
		public static readonly Scene		MAIN		= new Scene("main",		0, "Assets/scenes/");
		public static readonly Scene		EMPTY		= new Scene("empty",	1, "Assets/scenes/game/");
		public static readonly Scene		MATCH		= new Scene("match",	2, "Assets/scenes/game/",	"MatchSceneContextView");
		public static readonly Scene		UI			= new Scene("ui",		3, "Assets/scenes/game/");
		public static readonly Scene		INTRO		= new Scene("intro",	4, "Assets/scenes/");
	}
}
