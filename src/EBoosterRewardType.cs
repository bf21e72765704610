/*
 * Match and turn events a booster reward can be tied to, plus Unknown.
 */
namespace RalveZa
{
	public enum EBoosterRewardType
	{
		SkirmishMatch,
		PVPMatchEnd,
		PracticeMatch,
		EndTurn,
		Unknown
	}
}
