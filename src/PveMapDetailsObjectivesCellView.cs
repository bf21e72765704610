/*
 * Displays one objective row by switching its indicator between a completed and an incomplete
 * sprite and showing the objective's localized description. PveMapDetailsObjectivesView creates
 * one of these per objective and fills it through SetObjectiveData.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using RalveZa;

namespace RalveZa
{
    public class PveMapDetailsObjectivesCellView : View
    {
        const string OBJECTIVE_COMPLETE_SPRITE = "checked";
        const string OBJECTIVE_INCOMPLETE_SPRITE = "crafting_questionmark";
        public LocalizedLabel objectiveDescriptionLabel;
        public UISprite objectiveCompleteIndicator;

        private bool isComplete;
        private string objectiveDescription;
        public void SetObjectiveData(bool isComplete, string objectiveDescription) 
        {
            this.isComplete = isComplete;
            this.objectiveDescription = objectiveDescription;
            UpdateDisplay();
        }

        private void UpdateDisplay() 
        {
            objectiveCompleteIndicator.spriteName = isComplete ? OBJECTIVE_COMPLETE_SPRITE : OBJECTIVE_INCOMPLETE_SPRITE;
            objectiveDescriptionLabel.SetLabel(objectiveDescription);
        }
    }
}
