/*
 * Difficulty levels, with NONE and NO_DIFFICULTY as separate values 0 and 4.
 */
namespace RalveZa
{
	public enum Difficulty
	{
		NONE,
		NORMAL,
		HARD,
		VERY_HARD,
		NO_DIFFICULTY
	}
}
