/*
 * Contract for reacting to match completion and tracking objective and mission progress.
 */
using RalveZa.TriggerSystem.Impl;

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
