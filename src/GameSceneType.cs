/*
 * The scene kinds the game distinguishes: main, empty, match, UI and intro.
 */
namespace RalveZa
{
	public enum GameSceneType
	{
		MAIN,
		EMPTY,
		MATCH,
		UI,
		INTRO
	}
}
