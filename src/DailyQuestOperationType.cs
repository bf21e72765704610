/*
 * Names the start and the completion of a daily quest retrieval.
 */
namespace RalveZa
{
	public enum DailyQuestOperationType
	{
		DAILYQUEST_RETRIEVE_STARTED,
		DAILYQUEST_RETRIEVE_COMPLETED
	}
}
