/*
 * Rebuilds a grid of objective rows for a mission. It reads the objective ids from the mission's
 * match settings, checks each id against the user's completed objectives, looks up its description
 * and adds one cell per objective, then asks the grid to reposition.
 */
using UnityEngine;
using System.Collections.Generic;

using strange.extensions.mediation.impl;
using RalveZa;

namespace RalveZa
{
    public class PveMapDetailsObjectivesView : View
    {
        public UIGrid grid;
        public GameObject gridCellPrefab;

        [Inject]
        public IUserModel userModel { get; set; }

        [Inject]
        public IVersionedKeyedGameDataProvider<MissionObjectiveVO> objectiveData { get; set; }

        [Inject]
        public IVersionedKeyedGameDataProvider<MatchSettingsVO> matchSettingsData { get; set; }

        public void SetObjectivesData(MissionVO mission)
        {
            // Old rows are removed first, so showing another mission does not stack cells.
            grid.transform.DestroyAllChildren();
            List<string> objectives = matchSettingsData[mission.match_settings_id].objective_ids;
            // Only a null list is caught here; an empty list gives an empty grid.
            if(objectives == null)
            {
                Logger.Error("SetObjectivesData : Could not find objectives for mission " + mission.id);
                return;
            }
            foreach(string objective in objectives) {
                bool isComplete = userModel.HasCompletedObjective(objective);
                // lookup the description for the objective
                MissionObjectiveVO objectiveVo = objectiveData[objective];

                AddObjectiveCell(isComplete, objectiveVo.description);
            }
            // Lets the UIGrid lay out the newly added cells.
            grid.repositionNow = true;
        }

        private void AddObjectiveCell(bool isComplete, string objectiveDescription) 
        {
            GameObject newCell = NGUITools.AddChild(grid.gameObject, gridCellPrefab);
            PveMapDetailsObjectivesCellView cell = newCell.GetComponent<PveMapDetailsObjectivesCellView>();
            cell.SetObjectiveData(isComplete, objectiveDescription);
        }
    }
}
