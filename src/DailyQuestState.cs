/*
 * Daily quest states; the two InProgress names are aliases of New and Started.
 */
namespace RalveZa
{
	public enum DailyQuestState
	{
		QuestStateEmpty,
		QuestStateNew,
		QuestStateStarted,
		QuestStateCompleted,
		QuestStateRedeemed,
		QuestStateInProgressUnread = QuestStateNew,
		QuestStateInProgressAlreadyViewed = QuestStateStarted
	}
}
