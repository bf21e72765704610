/*
 * Names the stages of achievement claims and of achievement retrieval.
 */
namespace RalveZa
{
	public enum AchievementOperationType
	{
		CLAIM_INITIATED,
		CLAIM_COMPLETED,
		RETRIEVE_COMPLETED
	}
}
