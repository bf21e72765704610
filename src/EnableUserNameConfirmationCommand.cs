/*
 * Runs once a name has been chosen. It returns to the HQ menu, refreshes active remote matches and
 * quests, then shows a greeting dialog built from the tutorial HQ prefab.
 */
using System;
using UnityEngine;
using strange.extensions.command.impl;

namespace RalveZa
{
    public class EnableUserNameConfirmationCommand : Command
    {
        private string prefabPath = "Prefabs/UI/TutorialMessages/Tutorial_HQ";
        
        [Inject]
        public string paramName { get; set; }
        
        [Inject]
        public GoToHQMenuSignal goToHQMenuSignal { get; set; }
        
        [Inject]
        public IMessageService messageService { get; set; }
        
        [Inject]
        public IMatchService matchService { get; set; }
        
        [Inject]
        public IQuestService questService { get; set; }
        
        
        public override void Execute()
        {
            goToHQMenuSignal.Dispatch();
			matchService.RetrieveAllActiveRemoteMatches(null, null);
            questService.UpdateQuests();
            
            GenericConfirmationDialogView tutorialView = Resources.Load<GenericConfirmationDialogView>(prefabPath);
            // The name is trimmed of surrounding whitespace before going into the localized
            // greeting. The dialog offers only an Ok choice and has no callback.
            messageService.ShowDialog(Localization.Format("CORP_NAME_GREETING", paramName.Trim()), string.Empty, null, DialogType.Ok, null, tutorialView);
        }
    }
}
