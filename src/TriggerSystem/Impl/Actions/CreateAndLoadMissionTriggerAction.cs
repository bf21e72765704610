/*
 * Trigger action that requests a mission match from matchService and stays pending until the match
 * arrives. On success, the callback clears the wait flag and loads the match into
 * currentMatchService. An unknown mission ID is logged, and the action then never ends.
 */
using System;
using System.Collections;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    [TriggerAction("CreateAndLoadMission", "Create or load mission", "Ftue", "Creates or loads a mission match", "Create or load the mission with id ({0}).")]
    public class CreateAndLoadMissionTriggerAction : TriggerAction
    {
        [Inject]
        public IMessageService messageService { get; set; }
        [Inject]
        public IMatchService matchService { get; set; }
        [Inject]
        public ICurrentMatchService currentMatchService { get; set; }
        [Inject]
        public IVersionedKeyedGameDataProvider<MissionVO> missionData { get; set; }

        [TriggerParam(0, "Mission ID")]
        private string missionId
        {
            get
            {
                return GetParamValue<string>(0);
            }
        }

        public override IEnumerator Execute()
        {
            if (!missionData.ContainsKey(missionId))
            {
                Logger.Error(string.Format("Could not find mission with ID '{0}'. Action will never exit.", missionId));
                while (true)
                {
                    yield return null;
                }
            }

            // The flag is raised before the request, so a callback that runs synchronously inside
            // CreateMissionMatch still ends the loop below.
            waitingForMatch = true;

            MissionVO mission = missionData[missionId];
            // The error callback only shows the error and leaves waitingForMatch set, so the
            // action keeps waiting after a failed request.
            matchService.CreateMissionMatch(mission,
                delegate(MatchVO response) { 
                    waitingForMatch = false; 
                    currentMatchService.LoadCurrentMatch(response); 
                },
                delegate(string error) { messageService.ShowError(error, true); }
            );

            while(waitingForMatch)
            {
                yield return null;
            }

        }

        private bool waitingForMatch;
    }
}
