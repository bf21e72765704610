using RalveZa.TriggerSystem.Impl;

namespace RalveZa
{
    /// <summary>
    /// Records progress on objectives when a match ends.
    /// </summary>
    public interface IObjectivesService
    {
        void HandleMatchCompletion(MatchModel matchModel);
        /// <summary>
        /// Each check returns an integer result for the node or mission id.
        /// </summary>
        int CheckCompletionOfMissionGroup(string nodeId);
        int CheckCompletionOfMission(string missionId);
    }
}
