/*
 * Runs the post-match results screen. PopulateResultsScreen receives the finished match, hides the
 * HUD and the shop plus button, fills currency section values, decides who won and plays music. It
 * then picks a victory type and, outside the first-time flow, requests XP before showing buttons
 * and scores. PopulateResultsRewards, driven by a second signal, stores the balance update and
 * reward items and sets up the currency reward and boost button. The exit buttons, the trail
 * animation and the stats button all read the stored match and reward fields, so they see reward
 * data only once the rewards signal has arrived.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
    public class ResultsScreenMediator : ListenerMediator
    {
        /// <summary>
        /// Set on populate and read by every later handler; the exit, replay, rematch and stats
        /// paths all assume populate has run.
        /// </summary>
        private MatchModel match;
        /// <summary>
        /// Set from the rewards signal. UpdateBalance dispatches it as-is on every exit button, and
        /// AnimateRewardTrailToTopBar passes it to the trails service, skipping the currency trail
        /// when it is null or empty.
        /// </summary>
        private List<ItemVO> balanceUpdate;
        /// <summary>
        /// True only when the rewards signal carried inventory items; together with
        /// viewingPlayerWon it gates the rewards popup coroutine.
        /// </summary>
        private bool gotRewards;
        private List<ItemVO> rewards;
        /// <summary>
        /// Quantity of the last soft or hard currency item found in rewards; 0 when there is none,
        /// which suppresses the currency trail.
        /// </summary>
        private int rewardAmount;
        /// <summary>
        /// Either "soft" or "hard"; any value other than "hard" plays the soft currency trail.
        /// </summary>
        private string rewardType;

        [Inject]
        public ResultsScreenView view { get; set; }

        [Inject]
        public IUserModel userModel { get; set; }

        [Inject]
        public IMatchService matchService { get; set; }

        [Inject]
        public ITriggerDataProvider triggerDataProvider { get; set; }

        [Inject]
        public IVersionedKeyedGameDataProvider<MissionVO> missionData { get; set; }

        [Inject]
        public IFriendsService friendsService { get; set; }

        [Inject]
        public ICurrentMatchService currentMatchService { get; set; }

        [Inject]
        public IVersionedKeyedGameDataProvider<MatchSettingsVO> matchSettingsData { get; set; }

        [Inject]
        public IVersionedKeyedGameDataProvider<MissionObjectiveVO> objectiveData { get; set; }

        [Inject]
        public IMessageService messageService { get; set; }

        [Inject]
        public IAudioService audioService { get; set; }

        [Inject]
        public INavigationService navigationService { get; set; }

        [Inject]
        public PopulateResultsScreenSignal populateResultsScreenSignal { get; set; }

        [Inject]
        public PopulateResultsScreenMatchRewardsSignal populateResultsScreenMatchRewardsSignal { get; set; }

        [Inject]
        public HideResultsScreenSignal hideResultsScreenSignal { get; set; }

        [Inject]
        public ShowMatchStatsScreenSignal showMatchStatsScreenSignal { get; set; }

        [Inject]
        public ExitMatchSignal exitMatchSignal { get; set; }

        [Inject]
        public ExitResultsScreenButtonSignal exitResultsScreenButtonSignal { get; set; }

        [Inject]
        public ShowMultipleRewardsAddItemSignal showMultipleRewardsAddItemSignal { get; set; }

        [Inject]
        public SetMultipleRewardsTitleSignal setMultipleRewardsTitleSignal { get; set; }

        [Inject]
        public ITravelTrailsService trailsService { get; set; }

        [Inject]
        public UpdateBalanceSignal updateBalanceSignal { get; set; }

        [Inject]
        public IInventoryService inventoryService { get; set; }

        [Inject]
        public HudEnabledStateChangeSignal hudEnabledStateChangeSignal { get; set; }

        [Inject]
        public IBundledTexturesLibrary bundledTextureLibrary { get; set; }

        [Inject]
        public GoToBattlesMenuSignal goToBattlesMenuSignal { get; set; }

        [Inject]
        public GoToCampaignSignal goToCampaignSignal { get; set; }

        [Inject]
        public IVersionedKeyedGameDataProvider<string> matchResultData { get; set; }

        [Inject]
        public UpdateExperienceDataSignal updateExperienceDataSignal { get; set; }

        [Inject]
        public ShopPlusButtonEnabledSignal shopPlusButtonEnabledSignal { get; set; }

        [Inject]
        public SetUserProfileVisibilitySignal setUserProfileVisibilitySignal { get; set; }

        [Inject]
        public IAcceleratorService acceleratorService { get; set; }

        [Inject]
        public BuyAcceleratorSignal buyAcceleratorSignal { get; set; }

        [Inject]
        public UpdateAcceleratorSignal updateAcceleratorSignal { get; set; }

        [Inject]
        public IServerTimeService serverTimeService { get; set; }

        [Inject]
        public IMatchPlayRewardService matchPlayRewardService { get; set; }

        [Inject]
        public IPurchaseService purchaseService { get; set; }

        [Inject]
        public RematchMatchSignal rematchMatchSignal { get; set; }

        protected override void OnConfigReady()
        {
            // Clears whatever message the service is still showing once configuration is ready.
            messageService.HideMessage();
        }

        protected override void RegisterListeners()
        {
            // Base registrations come first. The rest bind both populate signals, the external
            // exit signal and every view button, using the OnEnable and OnDisable events.
            base.RegisterListeners();
            base.RegisterListener<MatchModel>(this.populateResultsScreenSignal, new Action<MatchModel>(this.PopulateResultsScreen), ListenerMediationEvent.OnEnable, ListenerMediationEvent.OnDisable);
            base.RegisterListener<ResultsScreenSignalParams>(this.populateResultsScreenMatchRewardsSignal, new Action<ResultsScreenSignalParams>(this.PopulateResultsRewards), ListenerMediationEvent.OnEnable, ListenerMediationEvent.OnDisable);
            // Lets the stats screen's Exit reach the return-to-HQ path through a signal, without a
            // button on this view.
            base.RegisterListener(exitResultsScreenButtonSignal, OnReturnToHqButtonClicked, ListenerMediationEvent.OnEnable, ListenerMediationEvent.OnDisable);
            base.RegisterListener<InputDetectable>(view.replayButtonInputDetectable.inputClickSignal, new Action<InputDetectable>(this.OnReplayButtonClicked), ListenerMediationEvent.OnEnable, ListenerMediationEvent.OnDisable);
            base.RegisterListener<InputDetectable>(view.statsButtonInputDetectable.inputClickSignal, new Action<InputDetectable>(this.OnStatsButtonClickedInput), ListenerMediationEvent.OnEnable, ListenerMediationEvent.OnDisable);
            base.RegisterListener<InputDetectable>(view.rematchButtonInputDetectable.inputClickSignal, new Action<InputDetectable>(this.OnRematchButtonClicked), ListenerMediationEvent.OnEnable, ListenerMediationEvent.OnDisable);
            base.RegisterListener<InputDetectable>(view.nextMissionButtonInputDetectable.inputClickSignal, new Action<InputDetectable>(this.OnNextMissionButtonClicked), ListenerMediationEvent.OnEnable, ListenerMediationEvent.OnDisable);
            // Both battles buttons share one handler.
            base.RegisterListener<InputDetectable>(view.battlesButtonInputDetectable.inputClickSignal, new Action<InputDetectable>(this.OnBattlesButtonClicked), ListenerMediationEvent.OnEnable, ListenerMediationEvent.OnDisable);
            base.RegisterListener<InputDetectable>(view.battlesButtonInputDetectable2.inputClickSignal, new Action<InputDetectable>(this.OnBattlesButtonClicked), ListenerMediationEvent.OnEnable, ListenerMediationEvent.OnDisable);
            // Taps are forwarded unchanged to the view's OnTap.
            base.RegisterListener<InputDetectable>(view.tapInputDetectable.inputClickSignal, new Action<InputDetectable>(OnTapped), ListenerMediationEvent.OnEnable, ListenerMediationEvent.OnDisable);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Turns the shop plus button back on after PopulateResultsScreen turned it off; this
            // runs every time the screen is disabled.
            shopPlusButtonEnabledSignal.Dispatch(true);
        }

        public void PopulateResultsScreen(MatchModel matchToPopulate)
        {
            shopPlusButtonEnabledSignal.Dispatch(false);
            this.hudEnabledStateChangeSignal.Dispatch(false);
            this.match = matchToPopulate;
            // No buttons show until the XP callback calls ConfigButtons or the first-time flow
            // shows its own set.
            this.view.ShowButtons(ResultsScreeButtons.NONE);
            this.CalculateSectionValues();
            base.StartCoroutine(this.DelayOneFrameThenRequestPicture());
            // player1Won compares the winner with the first player entry, while viewingPlayerWon
            // compares it with the signed-in user. For example, if the user is players[1] and
            // wins, player1Won is false and viewingPlayerWon is true.
            if (this.match.winnerId == ((PlayerModel)this.match.players[0]).id)
            {
                this.view.player1Won = true;
            }
            else
            {
                this.view.player1Won = false;
            }

            if (this.match.winnerId == userModel.id)
            {
                this.view.viewingPlayerWon = true;
            }
            else
            {
                this.view.viewingPlayerWon = false;
            }
            Logger.Debug("Populate results screen : " + this.view.player1Won + " : " + this.view.viewingPlayerWon);

            // Chooses the victory or defeat track from viewingPlayerWon, so it must come after the
            // winner checks above.
            PlayMusic();
            {
                Logger.Debug("Results screen mediator");
                // Surrender outranks match type, and PvE outranks HQ destruction. A surrendered
                // PvE match therefore shows SURRENDER, only non-PvE matches reach the HQ check,
                // and everything else stays POINTS.
                var victoryType = ResultsScreeVictoryType.POINTS;
                if (matchToPopulate.isSurrender)
                {
                    victoryType = ResultsScreeVictoryType.SURRENDER;
                }
                else if (this.match.type == MatchType.PVE)
                {
                    victoryType = ResultsScreeVictoryType.INVASION;
                }
                else if (matchToPopulate.state.gameOverReason == GameOverReason.HqDestroyed)
                {
                    victoryType = ResultsScreeVictoryType.HQ;
                }

                // -1 marks a missing player state rather than a real score. For example, with only
                // one player state, p2Points is -1.
                int p1Points = matchToPopulate.state.playerStates.Count > 0 ? matchToPopulate.state.playerStates[0].objectivesBonusPoints : -1;
                int p2Points = matchToPopulate.state.playerStates.Count > 1 ?matchToPopulate.state.playerStates[1].objectivesBonusPoints: -1;
                // The first-time flow skips the XP request: it shows the profile, the FTUE buttons
                // and zero XP straight away.
                if  (Ftue.isFtueFlow)
                {
                    this.setUserProfileVisibilitySignal.Dispatch(true);
                    view.ShowButtons(ResultsScreeButtons.FTUE);
                    view.SetXpReward(0);
                    view.PopulateResultsScreenPvP(matchToPopulate.players[0].level, matchToPopulate.players[1].level, p1Points, p2Points, victoryType, AnimateRewardTrailToTopBar);
                }
                else
                {

                    // XP is requested only for a winning viewer, with the amount read from match
                    // result data by match type. A loss or an unlisted type sends 0. int.Parse
                    // throws if the stored entry is not an integer.
                    long xpAmount = 0;
                    if (this.view.viewingPlayerWon)
                    {
                        if (this.match.type == MatchType.PVE)
                        {
                            xpAmount = int.Parse(this.matchResultData["xp_skirmish"]);

                        }
                        else if (this.match.type == MatchType.PVP)
                        {
                            xpAmount = int.Parse(this.matchResultData["xp_friendmatch"]);

                        }
                        else if (this.match.type == MatchType.CPU)
                        {
                            xpAmount = int.Parse(this.matchResultData["xp_practice"]);

                        }

                    }

                    // Buttons and the results panel are filled only inside this callback, using
                    // the xpGranted value it receives rather than xpAmount. Until the callback
                    // runs, the screen shows no buttons.
                    this.updateExperienceDataSignal.Dispatch(new UpdateExperienceDataParam(delegate (long xpGranted)
                    {
                        ConfigButtons();
                        view.SetXpReward(xpGranted);
                        view.PopulateResultsScreenPvP(matchToPopulate.players[0].level, matchToPopulate.players[1].level, p1Points, p2Points, victoryType, AnimateRewardTrailToTopBar);

                    }, null, xpAmount));
                }



            }

            // PvE missions show the mission's art. A bundled image under UI/battles/ with the
            // visual_id is tried first; if it is not found, the map texture is loaded and set when
            // its callback runs.
            if (this.match.type == MatchType.PVE && this.match.vo.match_template_id != null)
            {
                MissionVO missionVO = this.missionData.GetItemData(this.match.vo.match_template_id);
                if (missionVO != null)
                {
                    bool foundPicture = this.view.SetDescriptionImage("UI/battles/" + missionVO.visual_id);
                    if (!foundPicture)
                    {
                        this.bundledTextureLibrary.LoadMapTexture(missionVO.visual_id, delegate (Texture2D tex)
                        {
                            this.view.SetDescriptionImage(tex);
                        });
                    }
                }
            }
        }

        private void UpdateBalance()
        {
            // Both checks only log; the dispatch below runs either way, sending the stored update
            // with false as its second argument.
            if (this.updateBalanceSignal == null)
            {
                Logger.Error("No injected update balance signal");
            }
            if (this.balanceUpdate == null)
            {
                Logger.Error("Null balance update");
            }
            this.updateBalanceSignal.Dispatch(this.balanceUpdate, false);
        }

        /// <summary>
        /// Waits one frame, then acts only if the viewer won and rewards arrived. It hides the
        /// replay and next-mission buttons, waits 2.5 s and pushes the rewards view. After a
        /// further 0.5 s it sets the title, dispatches and caches each item, then restores the
        /// buttons. The first item therefore appears about 3 s after start.
        /// </summary>
        private IEnumerator ShowRewardsCoroutine()
        {
            yield return null;
            if (this.view.viewingPlayerWon && this.gotRewards)
            {
                this.view.replayButtonInputDetectable.gameObject.SetActive(false);
                this.view.nextMissionButtonInputDetectable.gameObject.SetActive(false);

                yield return new WaitForSeconds(2.50f);

                this.navigationService.PerformNavigationOperation<MultipleRewardsView>(new UINavigationInfo(UINavigationOperationType.PUSH, ViewId.REWARDS, true));
                yield return new WaitForSeconds(0.50f);
                this.setMultipleRewardsTitleSignal.Dispatch("CONGRATULATIONS!_YOU_GET_STUFF_REWARD_DIALOGUE");
                foreach (ItemVO item in this.rewards)
                {
                    this.showMultipleRewardsAddItemSignal.Dispatch(item);
                    this.inventoryService.AddItemToCache(item);
                }
                this.view.replayButtonInputDetectable.gameObject.SetActive(true);
                this.view.nextMissionButtonInputDetectable.gameObject.SetActive(true);
            }
            yield break;
        }

        public void PopulateResultsRewards(ResultsScreenSignalParams rewards)
        {
            this.balanceUpdate = rewards.balanceUpdate;
            // A null item list clears both rewards and gotRewards. An empty list still counts as
            // having rewards.
            if (rewards.inventoryItems != null)
            {
                this.rewards = rewards.inventoryItems;
                this.gotRewards = true;
            }
            else
            {
                this.rewards = null;
                this.gotRewards = false;
            }
            // The defaults are reset on every call, so a rewards signal without currency shows a
            // soft reward of 0.
            this.rewardType = "soft";
            this.rewardAmount = 0;
            // The last matching item wins the amount, and soft items never reset the type. For
            // example, soft 50 then hard 5 gives hard 5, while hard 5 then soft 50 gives amount 50
            // with the type still hard. An item counts as currency by its tag or by a substring of
            // its template id.
            if (this.rewards != null)
            {
                foreach (ItemVO item in this.rewards)
                {
                    if (item.tag_ids.Contains(CurrencyType.CURRENCY_SOFT) || item.template_id.Contains("soft_currency"))
                    {
                        this.rewardAmount = (int)item.quantity;
                    }
                    else if (item.tag_ids.Contains(CurrencyType.CURRENCY_HARD) || item.template_id.Contains("hard_currency"))
                    {
                        this.rewardType = "hard";
                        this.rewardAmount = (int)item.quantity;
                    }
                }
            }
            this.view.PopulateReward(this.rewardType, this.rewardAmount);
            // The boost button is set up from the same reward list, after the reward is displayed.
            SetupBoosterButton();

        }

        /// <summary>
        /// Copies the viewer's row of the itemized reward table into five section values. The row
        /// is 0 when the user is players[0], otherwise 1, so a user who is the second player gets
        /// matchValues[1,0] through matchValues[1,4]. The table must have at least five columns.
        /// </summary>
        private void CalculateSectionValues()
        {
            int[,] matchValues = this.matchService.CalculateItemizedMatchCurrencyReward(this.match.vo, this.match.winnerId, this.match.isSurrender);
            this.view.sectionValues = new int[5];
            int index = ((PlayerModel)this.match.players[0]).id == userModel.id ? 0 : 1;
            for (int i = 0; i < 5; i++)
            {
                this.view.sectionValues[i] = matchValues[index, i];
            }
        }

        /// <summary>
        /// Handed to the view as the callback of PopulateResultsScreenPvP. The XP trail plays
        /// whenever the view shows XP above zero. The currency trail then needs three things: the
        /// match service must not report the match completed, balanceUpdate must have an entry, and
        /// the currency reward must be nonzero.
        /// </summary>
        private void AnimateRewardTrailToTopBar()
        {
            if (view.xpAmount > 0)
            {
                // A copy flies: the trail destroys what it carries, and the view's own object is shown again by the next results.
                trailsService.PlayProfileTrail(view.xpTrailObject, TrailType.XP, null, null, true);

            }
            if (matchService.IsMatchCompleted(match.vo))
            {
                return;
            }

            if (balanceUpdate == null)
            {
                return;
            }

            if (balanceUpdate.Count < 1)
            {
                return;
            }

            if (rewardAmount == 0)
            {
                return;
            }
            TrailType type = TrailType.SoftCurrency;
            if (rewardType == "hard")
            {
                type = TrailType.HardCurrency;
            }

            // The balance update is passed to the trails service before the currency trail starts.
            trailsService.SetUpdateBalance(balanceUpdate);
            trailsService.PlayProfileTrail(view.currencyRewardTrailObject, type);
        }

        private void PlayMusic()
        {
            // Both music channels are faded with the same arguments before the result clip plays
            // from this object's transform.
            audioService.FadePrimaryMusic(0f, 1f);
            audioService.FadeSecondaryMusic(0f, 1f);
            if (view.viewingPlayerWon)
            {
                audioService.PlayFX("Sounds/music/victory_ken", base.gameObject.transform, 0.7f, false, false);
            }
            else
            {
                audioService.PlayFX("Sounds/music/defeat", base.gameObject.transform, 0.7f, false, false);
            }
        }

        private void ConfigButtons()
        {

            bool enableRematch = false;
            // In PvP the opponent is whichever of the first two players is not the user; rematch
            // is offered unless that id is "unknown". For example, if the user is players[1],
            // players[0]'s id is checked.
            if (MatchType.PVP == this.match.type)
            {
                string opponentId = this.userModel.id == ((PlayerModel)this.match.players[0]).id ? ((PlayerModel)this.match.players[1]).id : ((PlayerModel)this.match.players[0]).id;
                if (opponentId != "unknown")
                {
                    enableRematch = true;
                }
            }
            else if (MatchType.PVE == this.match.type)
            {
                // In PvE, rematch is offered only when the match metadata contains the
                // practice-mode key. CPU and other types always get the Battles set.
                MatchVO start_match_response = this.match.vo;
                if (start_match_response.metadata != null && start_match_response.metadata.ContainsKey(MatchService.PRACTICE_MODE_META_KEY))
                {
                    enableRematch = true;
                }

            }

            if (enableRematch)
            {
                view.ShowButtons(ResultsScreeButtons.RematchBattles);
            }
            else
            {
                view.ShowButtons(ResultsScreeButtons.Battles);
            }

        }

        public void OnReturnToHqButtonClickedInput(InputDetectable input)
        {
            OnReturnToHqButtonClicked();
        }

        public void OnReturnToHqButtonClicked()
        {
            // Order matters. The balance is applied first. Deactivating the object then fires
            // OnDisable, which re-enables the shop plus button. Finally the exit signal carries
            // the match, balance update and rewards.
            this.UpdateBalance();
            this.HideResultsScreen();
            this.exitMatchSignal.Dispatch(new ResultsScreenSignalParams(this.match, this.balanceUpdate, this.rewards, null, true));
        }

        public void OnReplayButtonClicked(InputDetectable input)
        {
            this.UpdateBalance();
            // Recreates the same mission from its template id. On success the new match is loaded
            // as current; on failure the error is shown.
            MissionVO missionToLoad = this.missionData.GetItemData(this.match.vo.match_template_id);
            this.matchService.CreateMissionMatch(missionToLoad, delegate (MatchVO createdMatch)
            {
                this.currentMatchService.LoadCurrentMatch(createdMatch);
            }, delegate (string errorMessage)
            {
                this.messageService.ShowError(errorMessage, true);
            });
        }

        public void OnRematchButtonClicked(InputDetectable input)
        {
            this.UpdateBalance();
            // Only applies the balance and raises the rematch signal; setting up the match is left
            // to that signal's handlers.
            rematchMatchSignal.Dispatch();
        }

        private void OnMatchCreated(MatchVO matchVO)
        {
            // Clears any pending message before loading the match as current.
            this.messageService.HideMessage();
            this.currentMatchService.LoadCurrentMatch(matchVO);
        }

        private void OnError(string errorMessage)
        {
            this.messageService.ShowError(errorMessage, true);
        }

        public void OnNextMissionButtonClicked(InputDetectable input)
        {
            // Applies the balance, then raises the go-to-campaign signal.
            this.UpdateBalance();
            this.goToCampaignSignal.Dispatch();
        }

        public void OnBattlesButtonClicked(InputDetectable input)
        {
            // Battles applies the balance update and unloads the match, like the other exit
            // buttons.
            this.UpdateBalance();
            // The current match is unloaded before the battles menu signal goes out.
            this.currentMatchService.UnloadCurrentMatch(false, null);
            goToBattlesMenuSignal.Dispatch();
        }

        public void OnStatsButtonClickedInput(InputDetectable input)
        {
            this.OnStatsButtonClicked();
        }

        public void OnStatsButtonClicked()
        {
            // Hands the stored match to the stats screen, whose Exit comes back through the exit
            // signal this mediator listens to.
            this.showMatchStatsScreenSignal.Dispatch(this.match);
        }

        private void HideResultsScreen()
        {
            // Deactivates the screen itself before telling listeners it is hidden.
            base.gameObject.SetActive(false);
            this.hideResultsScreenSignal.Dispatch();
        }

        /// <summary>
        /// Works like the stats screen's picture request but reads view.player1 and view.player2.
        /// Each portrait that is present waits one frame, so player 2's request goes out one or two
        /// frames after start.
        /// </summary>
        private IEnumerator DelayOneFrameThenRequestPicture()
        {
            PlayerVO player = this.match.vo.players[0];
            if (this.view.player1 != null)
            {
                yield return null;
                if (player.photo_url != null)
                {
                    this.friendsService.UpdateProfilePicture(new ProfilePicRetrievedHandler(this.OnProfilePicture1Updated), player.photo_url, player.id, false);
                }
            }

            player = this.match.vo.players[1];
            if (this.view.player2 != null)
            {
                yield return null;
                if (player.photo_url != null)
                {
                    this.friendsService.UpdateProfilePicture(new ProfilePicRetrievedHandler(this.OnProfilePicture2Updated), player.photo_url, player.id, false);
                }
            }
            yield break;
        }

        private void OnProfilePicture1Updated(Texture2D texture)
        {
            // A null texture keeps the current portrait.
            if (texture != null)
            {
                this.view.player1.mainTexture = texture;
            }
        }

        private void OnProfilePicture2Updated(Texture2D texture)
        {
            if (texture != null)
            {
                this.view.player2.mainTexture = texture;
            }
        }

        private void OnTapped(InputDetectable input)
        {
            view.OnTap();
        }

        /// <summary>
        /// Picks the soft currency amount for the boost button. The first soft item tagged as a
        /// boost reward sets isBooster and stops the scan; otherwise the last soft item's quantity
        /// is used. For example, soft 30 then boosted soft 60 gives 60 and true, while soft 30 then
        /// soft 40 gives 40 and false. Hard currency is ignored.
        /// </summary>
        private void SetupBoosterButton()
        {
            bool isBooster = false;
            int xpAmount = 0;
            if (rewards != null)
            {
                foreach (ItemVO item in rewards)
                {
                    if (item.tag_ids.Contains(CurrencyType.CURRENCY_SOFT) || item.template_id.Contains("soft_currency"))
                    {
                        if (item.tag_ids.Contains(InventoryCategory.BOOST_REWARD.id))
                        {
                            xpAmount = (int)item.quantity;
                            isBooster = true;
                            break;
                        }
                        xpAmount = (int)item.quantity;
                    }
                }
            }
            // Setup is skipped when the boost button view has no BoostRewardButtonMediator
            // component.
            BoostRewardButtonMediator boostRewardButtonMediator = view.boostRewardButtonView.GetComponent<BoostRewardButtonMediator>();
            if(boostRewardButtonMediator != null)
            {
                boostRewardButtonMediator.SetupBoostRewardButton(xpAmount, isBooster, GetBoostRewardType(), true);
            }
           
        }

        /// <summary>
        /// Any type other than PvE, PvP and CPU maps to Unknown.
        /// </summary>
        private EBoosterRewardType GetBoostRewardType()
        {

            if (match.type == MatchType.PVE)
            {
                return EBoosterRewardType.SkirmishMatch;
            }
            if (match.type == MatchType.PVP)
            {
                return EBoosterRewardType.PVPMatchEnd;
            }
            if (match.type == MatchType.CPU)
            {
                return EBoosterRewardType.PracticeMatch;
            }
            return EBoosterRewardType.Unknown;
        }

    }
}
