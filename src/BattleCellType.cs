/*
 * Four battle cell kinds: empty, random, friends and default, numbered 0 to 3.
 */
namespace RalveZa
{
	public enum BattleCellType
	{
		BattleCellEmpty,
		BattleCellRandom,
		BattleCellFriends,
		BattleCellDefault
	}
}
