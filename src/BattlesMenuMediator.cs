/*
 * Drives the battles menu: the my-turn list, the their-turn list, the invasion panel and the
 * empty-list animation. A refresh request (config ready or any match operation) only sets a dirty
 * flag. LateUpdate then rebuilds at most once per frame, however many requests came in. Choosing
 * quick battle dispatches quick match, shows the scrim and clears refreshNeeded, so later match
 * operations don't rebuild until config ready sets it again. The invasion panel sets a timer for
 * its next refresh: at the first lock that is still running, or else at the next local midnight.
 */
using UnityEngine;
using System;
using strange.extensions.injector.api;

namespace RalveZa
{
    public class BattlesMenuMediator : ListenerMediator
    {
        [Inject]
        public BattlesMenuView view { get; set; }

        [Inject]
        public IMatchService matchService { get; set; }

        [Inject]
        public IServerTimeService serverTimeService { get; set; }

		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }
		
		[Inject]
		public INotificationService notificationService { get; set; }
		
		[Inject]
		public CustomMatchSelectedSignal customMatchSelectedSignal { get; set; }
		
		[Inject]
		public MatchOperationSignal matchOperationSignal { get; set; }

        [Inject]
        public LoadQuickMatchSignal loadQuickMatchSignal { get; set; }
		
		[Inject]
		public QuickBattleCellSelected quickBattleCellSelected { get; set; }

        /// <summary>
        /// Set by RefreshAll and cleared in LateUpdate, which turns several requests in one frame
        /// into a single rebuild.
        /// </summary>
        private bool matchListIsDirty;

        /// <summary>
        /// Written only in OnFeatureLock and read by RefreshInvasionView.
        /// </summary>
        private FeatureLockState lockState;
        private bool refreshNeeded = true;

        protected override void OnConfigReady()
        {
            base.OnConfigReady();
            refreshNeeded = true;
            view.scrimPanel.SetActive(false);
            view.invasionView.gameObject.SetActive(false);
            RefreshAll();
        }
        
        protected override void RegisterListeners()
        {
            base.RegisterListeners();
            RegisterListener(matchOperationSignal, OnMatchOperation, ListenerMediationEvent.REGISTER, ListenerMediationEvent.REMOVE);
            RegisterListener(quickBattleCellSelected, OnQuickBattle, ListenerMediationEvent.REGISTER, ListenerMediationEvent.REMOVE);
        }
        
        private void OnQuickBattle()
        {
        	loadQuickMatchSignal.Dispatch();
        	view.scrimPanel.SetActive(true);
        	refreshNeeded = false;
        }

        private void OnMatchOperation(OperationType opType, MatchVO matchVo)
        {
            RefreshAll();
        }

        private void RefreshAll()
        {
            // Skipped while the component is disabled or after quick battle was chosen.
            if (!enabled || !refreshNeeded)
            {
                return;
            }

            matchListIsDirty = true;
        }

        private void RefreshBattleList(BattleListView battleListView, System.Collections.Generic.List<MatchVO> matches, Action<MatchVO> cellClickedDelegate = null)
        {
            BattlesListViewDataSource dataSource = battleListView.listViewDataSource;

            if (dataSource == null)
            {
                Logger.Warn("Data source of type BattlesListViewDataSource not found for gameObject: " + battleListView.ToString());
                return;
            }

            dataSource.SetData(matches);
            // A null delegate is allowed; it is the default.
            dataSource.OnCellClickedInputData = cellClickedDelegate;

            battleListView.Display();
        }
        
        private void RefreshInvasionView()
        {
            // While locked the panel stays as it is and no timer is set.
            if (lockState == FeatureLockState.Locked)
            {
                return;
            }

            view.invasionView.gameObject.SetActive (true);

            var overWorldMatches = matchService.PracticeMatches ();
            
            overWorldMatches.AddRange (matchService.SkirmishMatches ());
            
            foreach (var over in overWorldMatches) {
                // Example: time_lock 5000 and server time 3000 give 2000. The first match with a
                // positive value sets the only timer, and when it fires this method runs again.
                var lockTime = over.time_lock - serverTimeService.GetServerTimeSinceEpoch();

                if (lockTime > 0) {
                    view.invasionView.AddTimer (lockTime, RefreshInvasionView);
                    return;
                }
            }
            
            // if no lock is found - refresh at 12 so the unlock don't appear immediatly
            var twelve = DateTime.Today.AddDays (1);
            // DateTime.Today plus one day is the next local midnight. At 18:00 this gives 6 hours,
            // or 21,600,000 ms.
            view.invasionView.AddTimer ((long)(twelve - DateTime.Now).TotalMilliseconds, RefreshInvasionView);
        }
        
        private void OnFeatureLock(FeatureLockState newState)
        {
            bool tmpInvasionViewActive = false;
            // A hidden panel is turned on for the scrim change and then turned off again, so its
            // visibility is the same afterwards.
            if(!view.invasionView.gameObject.activeSelf)
            {
                tmpInvasionViewActive = true;
                view.invasionView.gameObject.SetActive(true);
            }
            
            lockState = newState;
            view.invasionView.invasionLockScrim.SetActive(newState == FeatureLockState.Locked );
            
            if(tmpInvasionViewActive)
            {
                view.invasionView.gameObject.SetActive(false);
            }
        }
		
        private void RefreshEmptyList()
        {
        	// The animation shows only when no PvP match is waiting on the player's turn.
        	view.emptyListAnimation.SetActive(matchService.PVPMatchesWithYourTurn().Count == 0);
        }
        
        private void OnLoadCurrentMatch(MatchVO match)
        {
            currentMatchService.LoadCurrentMatch(match);
        }

        private void OnTheirTurnClicked(MatchVO match)
        {
            // A positive value means the nudge cooldown is still running, and the click is
            // ignored.
            long lockTime = match.nudge_timer - serverTimeService.GetServerTimeSinceEpoch();
            if (lockTime > 0)
                return;
            // SetNudged is passed as the callback so the matching cell can be updated when the
            // send finishes.
            notificationService.SendNudgePushNotification(match.match_id, view.theirTurnBattleListView.SetNudged);
        }

        protected void LateUpdate()
        {
            if (!matchListIsDirty)
            {
                return;
            }

            // Cleared before rebuilding, so a refresh requested during the rebuild still runs next
            // frame.
            matchListIsDirty = false;

            RefreshBattleList(view.myTurnBattleListView, matchService.PVPMatchesWithYourTurn(), OnLoadCurrentMatch);

			RefreshBattleList(view.theirTurnBattleListView, matchService.PVPMatchesWithOpponentTurn(), OnTheirTurnClicked);
				
            RefreshInvasionView();
            RefreshEmptyList();
        }
    }
}
