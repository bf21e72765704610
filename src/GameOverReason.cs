/*
 * The reasons a match can end, from surrender to objective completion or failure.
 */
namespace RalveZa
{
	public enum GameOverReason
	{
		Surrender,
		MorePoints,
		HqDestroyed,
		AllUnitsDestroyed,
		HostileTakeover,
		CompletedObjective,
		FailedObjective
	}
}
