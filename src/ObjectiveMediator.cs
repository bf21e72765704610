/*
 * Connects match events to the objective panel view. On match-state init it resets the view and
 * fills the header from the first trigger id whose data has the objective type. It also sets HUD
 * colours from the first two player states and collapses the panel immediately. Later signals
 * update scores, header text, transient messages and open or closed state. The match's points_hto
 * value is substituted into descriptions. The match state stored at init is read again when
 * announcing a new leader, so score signals depend on init having run first.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using strange.extensions.context.api;

using RalveZa.TriggerSystem;
using RalveZa.TriggerSystem.Serialization;
using RalveZa.TriggerSystem.Impl;

namespace RalveZa
{
    /// <summary>
    /// Mediator for the in-match objective panel
    /// </summary>
    public class ObjectiveMediator : ListenerMediator
    {
        [Inject]
        public ObjectiveView view { get; set; }

        [Inject]
        public InitMatchStateCompleteSignal initMatchStateInitSignal { get; set; }

        [Inject]
        public IUserModel userModel { get; set; }

        [Inject]
        public ICurrentMatchService currentMatchService { get; set; }

        [Inject]
        public ITriggerDataProvider triggerDataProvider { get; set; }

        [Inject]
        public ObjectiveProgressUpdatedSignal objectiveProgressUpdatedSignal { get; set; }

        [Inject]
        public SetObjectiveScoreSignal setObjectiveScoreSignal { get; set; }

        [Inject]
        public ShowObjectiveAtMatchStartSignal showObjectiveAtMatchStartSignal { get; set; }

        [Inject]
        public HideObjectiveAtMatchStartSignal hideObjectiveAtMatchStartSignal { get; set; }

        [Inject]
        public SetObjectiveScoresVisibilitySignal setObjectiveScoresVisibilitySignal { get; set; }

        [Inject]
        public SetObjectiveTextSignal setObjectiveTextSignal { get; set; }

        [Inject]
        public SetObjectiveMessageSignal setObjectiveMessageSignal { get; set; }

        [Inject]
        public IPlayerColorService playerColorService { get; set; }

        /// <summary>
        /// Set by OnMatchStateInit. OnSetScore indexes its playerStates with the score index, so
        /// score index 0 and 1 follow the same order used for the player colours.
        /// </summary>
        private MatchStateModel currentMatchState;

        /// <summary>
        /// Handle when the view is registered
        /// </summary>
        protected override void RegisterListeners()
        {
            base.RegisterListeners();

            RegisterListener(initMatchStateInitSignal, OnMatchStateInit);
            // The panel edge detector and the objective button both route to the same toggle
            // handler.
            RegisterListener(view.openCloseInputDetectable.inputClickSignal, OnToggleButtonClicked);
            RegisterListener(view.objectiveButton.inputClickSignal, OnToggleButtonClicked);
            RegisterListener(objectiveProgressUpdatedSignal, OnObjectiveUpdated);
            RegisterListener(setObjectiveScoreSignal, OnSetScore); 
            RegisterListener(setObjectiveScoresVisibilitySignal, OnSetScoresVisibility);
            RegisterListener(showObjectiveAtMatchStartSignal, OnShowObjectiveAtMatchStart);
            RegisterListener(hideObjectiveAtMatchStartSignal, OnHideObjectiveAtMatchStart);
            RegisterListener(setObjectiveTextSignal, OnSetObjectiveText);
            RegisterListener(setObjectiveMessageSignal, OnSetObjectiveMessage);
        }

        /// <summary>
        /// Make sure the closed collider/input detectable is set, since we can't do that at design/edit time
        /// </summary>
        protected override void OnConfigReady()
        {
            base.OnConfigReady();
            // Caches the detector's collider so the view can switch its GameObject off during
            // expand and collapse animations; it stays null when no detector is assigned.
            view.openCloseCollider = view.openCloseInputDetectable == null ? null : view.openCloseInputDetectable.collider;
        }

        private void OnObjectiveUpdated(PlayerStateModel player, string objectiveId, bool isComplete)
        {
        }

        /// <summary>
        /// If we click the thing, toggle the view. Neato huh?
        /// </summary>
        /// <param name="input"></param>
        private void OnToggleButtonClicked(InputDetectable input)
        {
            view.ToggleView();
        }

        /// <summary>
        /// Handle the match model binded
        /// </summary>
        /// <param name="matchState"></param>
        private void OnMatchStateInit(MatchStateModel matchState)
        {
            view.Init();

            currentMatchState = matchState;

            //match should have an objective trigger, if not warn
            string triggerId = currentMatchState.match.settings.triggerIds.Find(id => id != null && triggerDataProvider.ContainsKey(id) && triggerDataProvider[id].type == TriggerType.OBJECTIVE.typeId);

            // Find returns null when no id passes the null check, the provider lookup and the
            // objective-type test, so the else branch covers a match without an objective trigger.
            if(triggerId != null)
            {
                TriggerCollectionVO triggerVO = triggerDataProvider[triggerId];
                view.SetHeaderTitle(Localization.Get(triggerVO.name));
                // The trigger description is a format string, and points_hto fills its
                // placeholder; with a value of 10, {0} becomes 10.
                int mag = currentMatchService.currentMatch.settings.vo.points_hto;
                view.SetHeaderDescrption(Localization.Format(triggerVO.description, mag));
            }
            else
            {
                Logger.Warn("Could not find objective trigger for match.");
            }
			
			//debatable as to whether you'd want player one to be red and player two to be blue
			Color color1 = playerColorService.GetPlayerHUDColor(currentMatchState.playerStates[0].id);
			// Reads playerStates[0] and [1] directly, so this handler expects at least two player
			// states.
			Color color2 = playerColorService.GetPlayerHUDColor(currentMatchState.playerStates[1].id);
            view.SetPlayerColors( color1, color2 );

            // The immediate collapse sets the view's open flag to false without animation, so the
            // first toggle afterwards expands the panel.
            view.Collapse(true);
        }

        private void OnSetScoresVisibility(bool visible)
        {
            view.SetScoresVisible(visible);
        }

        /// <summary>
        /// Index 0 means player one and any other value means player two. The incoming score is
        /// compared against what the view last displayed, not against model data.
        /// </summary>
        private void OnSetScore(int index, int score, bool showEffectsAndMessages)
        {
            int currentScore = index == 0 ? view.p1Score : view.p2Score;
            int otherScore = index == 0 ? view.p2Score : view.p1Score;
            
            if (score < currentScore)
            {
                // The old score should represent a monotonically increasing score.
                return;
            }

            // Determine if the score update will indicate a new leader.
            bool indicateLeaderChange = false;
            // A lead change is announced only when this player was tied or behind before the
            // update and effects are on. Example: current 8, other 10, new 12 announces the lead
            // and flags the change; new 10 announces even scores; new 9 shows no message.
            if (currentScore <= otherScore && showEffectsAndMessages)
            {
                if (score > otherScore)
                {
                    // The name is looked up in the match service's player list using the id of the
                    // stored match-state player at the same index.
                    string playerName = currentMatchService.currentMatch.players.GetPlayer(this.currentMatchState.playerStates[index].id).vo.name;
                    view.ShowMessage(Localization.Format("{0} is now in the lead!", playerName), 2f, false);

                    indicateLeaderChange = true;
                }
                else if (score == otherScore)
                {
                    view.ShowMessage("Scores are now even!", 2f, false);
                }
            }

            // Reached for every score that did not decrease, whether or not a message was shown,
            // so the label and meter always receive the accepted value.
            view.SetPlayerScore(index, score, indicateLeaderChange, showEffectsAndMessages);
        }
		
		private void OnShowObjectiveAtMatchStart()
		{
			view.ShowObjectiveAtMatchStart();
		}
		
		private void OnHideObjectiveAtMatchStart(bool immediate)
		{
			// When immediate is true the collapse animation is skipped.
			view.Collapse(immediate);
		}
		
		private void OnSetObjectiveText(string headline, string text)
		{
			// Uses the same points_hto substitution as at init, so replacement description texts
			// can use the placeholder too.
			int mag = currentMatchService.currentMatch.settings.vo.points_hto;
            view.SetHeaderTitle(Localization.Get(headline));
            view.SetHeaderDescrption(Localization.Format(text, mag));
		}
		
		private void OnSetObjectiveMessage(string text, float duration, bool excited, int number)
		{
			// The number is converted to text and substituted into the localized format before the
			// message is displayed.
			text = Localization.Format(text, number.ToString());
			view.ShowMessage(text, duration, excited);
		}
    }
}
