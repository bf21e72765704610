/*
 * Runs the end-of-turn screen. OnConfigReady resets its flags, reads the reward amount, starts
 * fetching remote matches, adds the quick-match button, hides HUD elements and requests an XP
 * update. The XP callback shows the XP stage, plays a trail to the profile level label, then calls
 * ShowRewards, which shows the reward chest or goes straight to more battles. The first tap on the
 * chest starts a timed reveal; a second tap cuts it short. Either path ends in the battles panel.
 * The match fetch can finish before or after that panel appears, so both the fetch callback and
 * the battles sequence call PopulateBattlesBasedOnMatches.
 */
using System.Collections;
using System.Collections.Generic;
using strange.extensions.injector.api;
using UnityEngine;
namespace RalveZa {
    public class EndTurnMediator : ListenerMediator {

        /// <summary>
        /// True between the first and second tap on the reward chest.
        /// </summary>
        bool didTap = false;
        /// <summary>
        /// Makes sure the currency trail and reward request run at most once per screen.
        /// </summary>
        bool didSendReward = false;
        /// <summary>
        /// The running reveal sequence, kept so a second tap can stop it.
        /// </summary>
        IEnumerator waitingOnBattles;
        /// <summary>
        /// The first PVP match waiting on the player's turn, or null if the fetch found none or has
        /// not finished.
        /// </summary>
        MatchVO nextMatch = null;

        [Inject]
        public EndTurnView view { get; set; }

        [Inject]
        public IMatchPlayRewardService matchPlayRewardService { get; set; }

        [Inject]
        public IMatchService matchService { get; set; }

        [Inject]
        public ICurrentMatchService currentMatchService { get; set; }

        [Inject]
        public ExitMatchSignal exitMatchSignal { get; set; }

        [Inject]
        public LoadQuickMatchSignal loadQuickMatchSignal { get; set; }

        [Inject]
        public IInjectionBinder injectionBinder { get; set; }

        [Inject]
        public HudEnabledStateChangeSignal hudEnabledStateChangeSignal { get; set; }

        [Inject]
        public SetHudVisibleStateSignal setHudVisibleStateSignal { get; set; }

        [Inject]
        public SetPauseButtonVisibilitySignal setPauseButtonVisibilitySignal { get; set; }

        [Inject]
        public UpdateExperienceDataSignal updateExperienceDataSignal { get; set; }

        [Inject]
        public UpdateExperienceVisualSignal updateExperienceVisualSignal { get; set; }

        [Inject]
        public SetPlayerControlsVisibilitySignal setPlayerControlsVisibilitySignal { get; set; }

        [Inject]
        public BackButtonVisiblitySignal backButtonVisiblitySignal { get; set; }

        [Inject]
        public ShopPlusButtonEnabledSignal shopPlusButtonEnabledSignal { get; set; }

        [Inject]
        public ITravelTrailsService trailsService { get; set; }

        protected override void OnConfigReady() {
            didTap = false;
            didSendReward = false;
            // Flags are reset here because the screen can be configured again without being
            // recreated.
            view.rewardAmount = matchPlayRewardService.GetCurrentRewardAmount();

            int matchDay = currentMatchService.currentMatch.state.currentDay;
            // XP for the turn depends on the current match day.
            int xpReward = matchPlayRewardService.XPRewardPerTurn(matchDay);

            nextMatch = null;
            // The fetch result arrives later in OnActiveMatchesRetrieved; nextMatch is cleared
            // first so a stale match from a previous showing is not offered.
            matchService.RetrieveAllActiveRemoteMatches(OnActiveMatchesRetrieved, null);
            InputDetectable inputDetectable = view.AddQuickMatchAndGetInputDetectable();
            inputDetectable.inputClickSignal.AddListener(OnQuickMatchClicked);

            hudEnabledStateChangeSignal.Dispatch(false);
            setHudVisibleStateSignal.Dispatch(false);
            backButtonVisiblitySignal.Dispatch(false);
            setPauseButtonVisibilitySignal.Dispatch(false);
            shopPlusButtonEnabledSignal.Dispatch(false);
            updateExperienceDataSignal.Dispatch(new UpdateExperienceDataParam(OnXPUpdated, null, xpReward));
            SetupBoosterButton();
        }

        /// <summary>
        /// Only the shop plus button is turned back on here; the other HUD signals sent in
        /// OnConfigReady are not reversed in this method.
        /// </summary>
        protected override void OnDisable() {
            base.OnDisable();
            shopPlusButtonEnabledSignal.Dispatch(true);
        }

        private void OnXPUpdated(long xpAmount) {
            StartCoroutine(XPUpdatedCoroutine(xpAmount));
        }

        /// <summary>
        /// The XP stage is shown first, then one frame passes before the profile view is looked up
        /// and the trail starts.
        /// </summary>
        private IEnumerator XPUpdatedCoroutine(long xpAmount) {
            view.ShowXPRewards((int)xpAmount);

            yield return null;

            UserProfileView userProfileView = UINavigationController.ViewByViewId(ViewId.USER_PROFILE).view.GetComponent<UserProfileView>();
            // With zero XP no trail plays, so the rewards are shown straight away.
            if(xpAmount > 0) {
                UIRoot root = userProfileView.GetComponentInParent<UIRoot>();
                view.trailSource.SetActive(true);
                // The XP trail always starts from the source's local origin. It calls
                // UpdateVisualXP when it reaches its target and ShowRewards when it ends.
                view.trailSource.transform.localPosition = Vector3.zero;
                trailsService.PlayTrail(view.trailSource,
                    userProfileView.levelLabel.gameObject,
                    TrailType.Generic,
                    UpdateVisualXP,
                    ShowRewards, false, root);
            } else {
                ShowRewards();
            }
        }

        private void UpdateVisualXP() {
            updateExperienceVisualSignal.Dispatch(new UpdateExperienceVisualParam());
        }

        /// <summary>
        /// Player controls are hidden before either stage is shown; with turn rewards turned off on
        /// the view, the chest is skipped and battles are shown directly.
        /// </summary>
        private void ShowRewards() {
            setPlayerControlsVisibilitySignal.Dispatch(false);
            if (view.shouldShowTurnRewards) {
                view.ShowTurnRewards();
            } else {
                view.ShowMoreBattles();
            }
        }

        protected override void RegisterListeners() {
            base.RegisterListeners();
            RegisterListener<InputDetectable>(view.tapToReveal.inputClickSignal, OnTapToReveal);
            RegisterListener<InputDetectable>(view.goToBattles.inputClickSignal, OnBackToBattles);
            RegisterListener<InputDetectable>(view.startNew.inputClickSignal, OnStartNew);
        }

        private void OnTapToReveal(InputDetectable input) {
            // The first tap starts the full reveal. The second tap stops it, jumps to the end
            // through InterruptRewardSequence, and disables the chest collider so no third tap
            // arrives.
            if (!didTap) {
                view.OnTapToReveal();
                waitingOnBattles = WaitThenShowBattles();
                StartCoroutine(waitingOnBattles);
                didTap = true;
            } else {
                StopCoroutine(waitingOnBattles);
                StartCoroutine(InterruptRewardSequence());
                view.tapToReveal.GetComponent<BoxCollider>().enabled = false;
                didTap = false;
            }
        }

        /// <summary>
        /// Timed path: 3.55 s after the tap the currency trail leaves, and 2 s later the battles
        /// panel is filled.
        /// </summary>
        IEnumerator WaitThenShowBattles() {
            yield return new WaitForSeconds(3.55f);
            AnimateRewardTrailToTopBar();
            yield return new WaitForSeconds(2.0f);
            view.ShowMoreBattles();
            PopulateBattlesBasedOnMatches();
        }

        /// <summary>
        /// Shortened path: the reveal is forced to its end, the trail leaves at once, and battles
        /// follow after 1.5 s.
        /// </summary>
        IEnumerator InterruptRewardSequence() {
            view.InterruptRewardSequence();
            AnimateRewardTrailToTopBar();
            yield return new WaitForSeconds(1.5f);
            view.ShowMoreBattles();
            PopulateBattlesBasedOnMatches();
        }

        /// <summary>
        /// Shows quick match plus the waiting match when one was found, otherwise the start-new
        /// option.
        /// </summary>
        private void PopulateBattlesBasedOnMatches() {
            if (nextMatch != null) {
                view.ShowQuickMatchAndMatch();
            } else {
                view.ShowStartNew();
            }
        }

        /// <summary>
        /// Candidates come from matchService.PVPMatchesWithYourTurn. The first one that
        /// IsMatchPVPAndYourTurn accepts against the current match id becomes nextMatch.
        /// </summary>
        private void OnActiveMatchesRetrieved(List<MatchVO> matches) {
            List<MatchVO> yourTurnPVPMatches = matchService.PVPMatchesWithYourTurn();
            nextMatch = null;
            foreach (MatchVO match in yourTurnPVPMatches) {
                if (matchService.IsMatchPVPAndYourTurn(match, currentMatchService.currentMatch.id)) {
                    nextMatch = match;
                    break;
                }
            }

            if (nextMatch != null) {
                // One cell is built for the found match; the cell is injected by hand before Init
                // because it is created through NGUITools.AddChild.
                GameObjectUtil.DestroyAllChildren(view.matchCellParent.transform);
                BattleCellInfo cellInfo = new BattleCellInfo(BattleCellType.BattleCellDefault);
                cellInfo.dateUpdated = nextMatch.date_updated;
                cellInfo.opponent = matchService.Opponent(nextMatch);
                cellInfo.turnsLeftString = matchService.TurnsLeftString(nextMatch);
                cellInfo.matchId = nextMatch.match_id;
                GameObject child = NGUITools.AddChild(view.matchCellParent, view.matchCellPrefab);
                BattleCellView cellView = child.GetComponent<BattleCellView>();
                injectionBinder.injector.Inject(cellView);
                cellView.Init(cellInfo);
                cellView.cellInput.inputClickSignal.AddListener(OnMatchClicked);
            }

            // If the battles panel is already up, this late result refreshes it; otherwise the
            // reveal sequence fills the panel later with nextMatch already set.
            if (view.showingBattles) {
                PopulateBattlesBasedOnMatches();
            }
        }

        private void OnBackToBattles(InputDetectable input) {
            // Leaves the match with no next match in the results parameters.
            exitMatchSignal.Dispatch(new ResultsScreenSignalParams(currentMatchService.currentMatch, null, null, null, true));
        }

        private void OnQuickMatchClicked(InputDetectable input) {
            loadQuickMatchSignal.Dispatch();
        }

        private void OnStartNew(InputDetectable input) {
            loadQuickMatchSignal.Dispatch();
        }

        private void OnMatchClicked(InputDetectable input) {
            // Same exit as going back to battles, but passes nextMatch so the found match can be
            // opened.
            exitMatchSignal.Dispatch(new ResultsScreenSignalParams(currentMatchService.currentMatch, null, null, nextMatch, true));
        }

        /// <summary>
        /// Both reveal paths call this, and a tap after 3.55 s reaches it twice, so didSendReward
        /// keeps the trail and UpdateReward to a single run.
        /// </summary>
        void AnimateRewardTrailToTopBar() {

            if (didSendReward) {
                return;
            }

            UserProfileView userProfileView = UINavigationController.ViewByViewId(ViewId.USER_PROFILE).view.GetComponent<UserProfileView>();
            UIRoot root = userProfileView.GetComponentInParent<UIRoot>();

            view.currencyRewardTrailObject.SetActive(true);
            
            trailsService.PlayProfileTrail(view.currencyRewardTrailObject,
                TrailType.SoftCurrency,
                UpdateReward,
                null,
                dupSource: true,
                customRoot: root);

            didSendReward = true;
        }

        /// <summary>
        /// Trail callback; asks the reward service for the current reward once the currency trail
        /// arrives.
        /// </summary>
        public void UpdateReward() {
            matchPlayRewardService.RequestCurrentReward();
        }

        /// <summary>
        /// The booster's cost is set to the current reward amount and the soft-currency check is
        /// turned off; if the view object has no BoostRewardButtonMediator, setup is skipped.
        /// </summary>
        private void SetupBoosterButton() {
            const bool willCheckIfEnoughSoftCurrency = false;
            int cost = matchPlayRewardService.GetCurrentRewardAmount();
            BoostRewardButtonMediator boostRewardButton = view.boostRewardButtonView.GetComponent<BoostRewardButtonMediator>();

            if (boostRewardButton != null) {
                boostRewardButton.SetupBoostRewardButton(cost, willCheckIfEnoughSoftCurrency, EBoosterRewardType.EndTurn, false);
            }
        }
    }
}
