namespace RalveZa
{
	public interface IObjectivesService
	{
		void HandleMatchCompletion(MatchModel matchModel);
		void TrackEvent(string eventId);
		int CheckCompletionOfMission (string missionId);
		int CheckCompletionOfMissionGroup (string nodeId);
	}
}
