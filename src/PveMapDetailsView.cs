/*
 * Shows the details of a PvE map node: the mission for the chosen difficulty, its objectives,
 * completion ratio, rewards and prerequisite locks. It also holds the buttons to pick a
 * difficulty, start or resume the mission, and surrender. A node-selection signal, or an
 * in-progress campaign match found on enable, sets currentNodeId and currentDifficulty. Refresh
 * then derives the mission id from those two fields and redraws every sub-view. While a match is
 * active the difficulty buttons are disabled and surrender is shown. Reward lookups reply later,
 * and a counter drops replies that belong to an older Refresh.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using RalveZa;
using System;

namespace RalveZa
{
    public class PveMapDetailsView : View
    {
        [SerializeField] protected UILabel m_titlelabel;
        [SerializeField] protected UILabel m_descriptionlabel;
        [SerializeField] protected InputDetectable m_close;
        [SerializeField] protected InputDetectable m_accept;
        [SerializeField] protected GameObject m_detailsContainer;
        /// <summary>
        /// This is the mission resolved by the last Refresh; the accept, reward and lock code all
        /// read it.
        /// </summary>
        protected MissionVO associatedMission;

        public PveMapDetailsObjectivesView objectivesView;

        public InputDetectable normalButton;
        public InputDetectable hardButton;
        public InputDetectable veryHardButton;
        public InputDetectable surrenderButton;

        public InputDetectable openCloseInputDetectable;
        private GoTween openCloseAnim;
        public GameObject openSprite;
        public GameObject closeSprite;

        /// <summary>
        /// currentDifficulty and currentNodeId together form the mission id; see GetMissionId.
        /// </summary>
        protected Difficulty currentDifficulty;
        protected string currentNodeId;
        /// <summary>
        /// Generation counter for reward requests: each Refresh increments it, and only replies
        /// stamped with the latest value are applied. Example: refreshing node A stamps its
        /// requests 1, then node B raises the counter to 2, so late replies for A are dropped.
        /// </summary>
        private int rewardRequestId;

        public UILabel completionRatio;
        public UISprite completionSprite;

        /// <summary>
        /// Its PveMapMultipleRewardsMediator is fetched from the same GameObject when reward
        /// replies arrive.
        /// </summary>
        public PveMapMultipleRewardsView multiRewardsView;

        public PveMapDetailsMissionLockPanel missionLockPanel;

        public GameObject openMarker;
        public GameObject closedMarker;

        [Inject]
        public IVersionedKeyedGameDataProvider<MissionVO> missionData { get; set; }

        [Inject]
        public PveMapNodeSelectedSignal pveMapNodeSelectedSignal { get; set; }

        [Inject]
        public PveMapMissionDetailsClosedSignal pveMapMissionDetailsClosedSignal { get; set; }

        [Inject]
        public IUserModel userModel { get; set; }

        [Inject]
        public IMatchService matchService { get; set; }

        [Inject]
        public ICurrentMatchService currentMatchService { get; set; }

        [Inject]
        public IMessageService messageService { get; set; }

        [Inject]
        public UINavigationSignal uiNavigationSignal { get; set; }
        
        [Inject]
        public IProductService productService { get; set; }

        [Inject]
        public IGameDataProvider<CatalogVO<ProductVO>> productCatalogData { get; set; }

        [Inject]
        public IInventoryService inventoryService { get; set; }

        [Inject]
        public IObjectivesService objectivesServices { get; set; }

        [Inject]
        public IVersionedKeyedGameDataProvider<MatchSettingsVO> matchSettingsData { get; set; }

        [Inject]
        public PveMapRefreshNodeStatesSignal pveMapRefreshNodeStatesSignal { get; set; }
        
        [Inject]
        public IAudioService audioService { get; set; }

        [Inject]
        public TutorialResetViewSignal tutorialResetViewSignal { get; set; }

        protected override void Start()
        {
            base.Start();
            pveMapNodeSelectedSignal.AddListener(OnNodeSelected);
            SetupOpenClosePositions();
        }

        void SetupOpenClosePositions ()
        {
        }

        /// <summary>
        /// Listeners are added on every enable and removed on disable, so each button has one
        /// handler while the view is active. The layout then depends on whether the user already
        /// has a campaign match: resume it with surrender shown, or choose a difficulty freely.
        /// </summary>
        public void OnEnable()
        {	
            AddButtonListeners();

            if(userModel.currentCampaignMatch != null)
            {
                SetupForActiveMatch();
                surrenderButton.gameObject.SetActive(true);
                m_accept.transform.localPosition = new Vector3(64.0f, -573.0f); // if move the location of online/accept button, also change here
            }
            else
            {
                SetupForNoMatch();
                surrenderButton.gameObject.SetActive(false);
                m_accept.transform.localPosition = new Vector3(307.0f, -573.0f); // if move the location of online/accept button, also change here
            }
        }

        public void OnDisable ()
        {
            RemoveButtonListeners();
        }

        void AddButtonListeners ()
        {
            m_accept.inputClickSignal.AddListener(OnAccept);
            m_close.inputClickSignal.AddListener(OnClose);
            normalButton.inputClickSignal.AddListener(OnNormalButton);
            hardButton.inputClickSignal.AddListener(OnHardButton);
            veryHardButton.inputClickSignal.AddListener(OnVeryHardButton);
            surrenderButton.inputClickSignal.AddListener(OnSurrenderButton);

            openCloseInputDetectable.inputClickSignal.AddListener(OnToggleOpenClose);
            tutorialResetViewSignal.AddListener (OnTutorialResetView);
        }

        void RemoveButtonListeners ()
        {
            m_accept.inputClickSignal.RemoveListener(OnAccept);
            m_close.inputClickSignal.RemoveListener(OnClose);
            normalButton.inputClickSignal.RemoveListener(OnNormalButton);
            hardButton.inputClickSignal.RemoveListener(OnHardButton);
            veryHardButton.inputClickSignal.RemoveListener(OnVeryHardButton);
            surrenderButton.inputClickSignal.RemoveListener(OnSurrenderButton);

            openCloseInputDetectable.inputClickSignal.RemoveListener(OnToggleOpenClose);
            tutorialResetViewSignal.RemoveListener (OnTutorialResetView);
        }

        /// <summary>
        /// This can also be run from the inspector's context menu. It restores the no-match layout
        /// without touching the user's match.
        /// </summary>
        [ContextMenu ("Execute")]
        private void OnTutorialResetView ()
        {
            SetupForNoMatch ();
            surrenderButton.gameObject.SetActive(false);
            m_accept.transform.localPosition = new Vector3(307.0f, -573.0f); // if move the location of online/accept button, also change here
        }

        void SetupForActiveMatch ()
        {
            MatchVO currentMatch = userModel.currentCampaignMatch;
            string matchTemplate = currentMatch.match_template_id;
            // Trace: pvemap_13_a splits into pvemap, 13 and a, which gives node pvemap_13 and
            // NORMAL. The template needs at least two tokens or tokens[1] throws, and any tokens
            // after the third are ignored.
            string[] tokens = matchTemplate.Split('_'); // pvemap_13_a
            string nodeId = tokens [0] + "_" + tokens [1];

            if (tokens.Length > 2)
            {
                string difficulty = tokens[2];
                SetDifficulty(StringToDifficulty(difficulty));
            }
            else
            {
                // A template with no difficulty suffix makes the bare node id the mission id, and
                // Refresh then shows a full completion ratio.
                SetDifficulty(Difficulty.NO_DIFFICULTY);
            }
            currentNodeId = nodeId;
            Refresh();

            m_detailsContainer.SetActive(true);
            // Difficulty cannot be changed during a match, but the current difficulty is still
            // shown as the selected toggle.
            SetDifficultyButtonsActive(false);
            HighlightCurrentDifficultyButton ();
        }

        void SetupForNoMatch ()
        {
            m_detailsContainer.SetActive(false);
            // Announces the closed panel in the same way OnClose does.
            pveMapMissionDetailsClosedSignal.Dispatch();
            SetDifficultyButtonsActive(true);
        }

        void HighlightCurrentDifficultyButton ()
        {
            // NONE and NO_DIFFICULTY select no toggle, which leaves the previous selection as it
            // was.
            InputDetectable button = null;
            switch(currentDifficulty) {
                case Difficulty.NORMAL:
                button = normalButton;
                break;
                case Difficulty.HARD:
                button = hardButton;
                break;
                case Difficulty.VERY_HARD:
                button = veryHardButton;
                break;
            }
            if(button != null)
            {
                button.GetComponent<UIToggle>().value = true;
            }
        }

        void ClearCurrentDifficultyHighlight ()
        {
            // Enabled buttons turn blue and disabled ones gray, judged by the InputDetectable
            // enabled flag that SetDifficultyButtonsActive sets.
            normalButton.GetComponent<UISprite>().color = normalButton.enabled ? Color.blue : Color.gray;
            hardButton.GetComponent<UISprite>().color = hardButton.enabled ? Color.blue : Color.gray;
            veryHardButton.GetComponent<UISprite>().color = veryHardButton.enabled ? Color.blue : Color.gray;
        }

        void SetDifficulty (Difficulty d)
        {
            currentDifficulty = d;
            HighlightCurrentDifficultyButton ();
        }

        void SetDifficultyButtonsActive (bool active)
        {
            // The click detector and its UIToggle are switched together for each of the three
            // buttons.
            normalButton.enabled = active;
            normalButton.GetComponent<UIToggle>().enabled = active;
            hardButton.enabled = active;
            hardButton.GetComponent<UIToggle>().enabled = active;
            veryHardButton.enabled = active;
            veryHardButton.GetComponent<UIToggle>().enabled = active;
        }

        void SetPlayButtonActive (bool active)
        {
            m_accept.gameObject.SetActive(active);
        }

        /// <summary>
        /// Every node selection starts at NORMAL, whatever difficulty was shown before.
        /// </summary>
        protected void OnNodeSelected (string nodeId)
        {
            m_detailsContainer.SetActive(true);
            currentNodeId = nodeId;
            Difficulty d = Difficulty.NORMAL;
            SetDifficulty(d);
            Refresh();
        }

        protected void Refresh ()
        {
            string missionId = GetMissionId();
            associatedMission = missionData.GetItemData(missionId);
            m_titlelabel.GetComponent<LocalizedLabel>().SetLabel(associatedMission.name);
            m_descriptionlabel.GetComponent<LocalizedLabel>().SetLabel(associatedMission.description);
            // Without a difficulty the ratio is shown as full. Otherwise the service's count is
            // used: a count of 4 gives the label 4/9 and a fill of about 0.44.
            int num_objectives = 9;
            if(currentDifficulty != Difficulty.NO_DIFFICULTY)
            {
                num_objectives = objectivesServices.CheckCompletionOfMissionGroup(currentNodeId);
            }
            completionRatio.GetComponent<LocalizedLabel>().SetLabel(num_objectives.ToString() + "/9");
            completionSprite.fillAmount = (float)num_objectives / 9.0f;

            objectivesView.SetObjectivesData(associatedMission);
            multiRewardsView.RemoveAllRewards();
            // The lambda captures this local value rather than the field, so replies from an older
            // Refresh fail the check below.
            int requestId = ++rewardRequestId;
            foreach(string rewardEntry in associatedMission.reward_entry_ids)
            {
                // One request is sent per reward entry, and each reply adds its items to the same
                // rewards view that was just cleared.
                productService.RequestProductEntry(rewardEntry, string.Empty, new ProductEntryResponseHandler((response, ok) =>
                {
                    if (requestId == rewardRequestId)
                    {
                        onProductEntryResponseHandler(response, ok);
                    }
                }));
            }
            // Lock state is recomputed on each Refresh, which also hides the accept button when
            // prerequisites are missing.
            SetMissionLocks();
        }

        private void onProductEntryResponseHandler (GetProductEntryResponseVO productResponse, bool success)
        {
            if(success)
            {

                // The mediator sits on the rewards view's GameObject and turns each item into a
                // reward cell.
                PveMapMultipleRewardsMediator multiRewardsMediator = multiRewardsView.gameObject.GetComponent<PveMapMultipleRewardsMediator>();
                foreach(ProductEntryVO entry in productResponse.items)
                {
                    foreach(ProductRecordVO record in entry.product_records)
                    {
                        // Only records whose id is in the product catalog become reward items; all
                        // others are logged and skipped.
                        if(productCatalogData.GetData().keyedItems.ContainsKey(record.id))
                        {
                            ItemVO item = new ItemVO();
                            item.template_id = record.id;
                            item.quantity = record.quantity;
                            multiRewardsMediator.OnAddRewardItem(item);
                        }
                        else
                        {
                            Logger.Error("could not find product entry for : " + record.id);
                        }
                    }
                }

                // This runs once per successful reply, and each run sets the overlay from the same
                // mission's completion.
                bool hasMissionBeenCompleted = userModel.HasCompletedMission(associatedMission.id);
                multiRewardsMediator.SetReceivedOverlayActive(hasMissionBeenCompleted);
            }
            else
            {
                if(productResponse != null)
                {
                    Logger.Error("could not retrieve product catalog entry for : " + productResponse.request);
                }
                else
                {
                    Logger.Error("could not retrieve product catalog entry");
                }
            }
        }

        public void OnAccept (InputDetectable input)
        {
            // A click on a locked mission does nothing: no sound plays and the panel stays open.
            if (!CanUserPlayCurrentMap())
            {
                return;
            }

            audioService.PlayFX("Sounds/ui/solo_beeps_02", Vector3.zero, 0.6f);

            // The panel is hidden before the match is requested, and it stays hidden if creation
            // fails and only the error is shown.
            m_detailsContainer.SetActive(false);

            if (userModel.currentCampaignMatch == null)
            {
                matchService.CreateMissionMatch (associatedMission, 
                    (MatchVO createdMatch) => 
                    {
                        // On success the PVE view is popped and the new match is loaded. An
                        // existing match takes the same path below without creating a match.
                        uiNavigationSignal.Dispatch(UINavigationOperationType.POP, ViewId.PVE, true);
                        currentMatchService.LoadCurrentMatch(createdMatch);
                    },
                    (string errorMessage) => 
                    {
                        messageService.ShowError(errorMessage, confirm: true);
                    }
                );
            }
            else
            {
                uiNavigationSignal.Dispatch(UINavigationOperationType.POP, ViewId.PVE, true);
                currentMatchService.LoadCurrentMatch(userModel.currentCampaignMatch);
            }
        }

        private void SetMissionLocks ()
        {
            string lockInfo = string.Empty;
            // lockInfo collects one line per missing prerequisite and is passed to the panel even
            // when play is allowed.
            bool missionCanBePlayed = CanUserPlayCurrentMap(out lockInfo);
            
            SetPlayButtonActive(missionCanBePlayed);
            missionLockPanel.SetLockInformation(missionCanBePlayed, lockInfo);
        }
        
        private bool CanUserPlayCurrentMap ()
        {
            string lockDescription = string.Empty;
            return CanUserPlayCurrentMap(out lockDescription);
        }
        
        /// <summary>
        /// Every prerequisite is checked, so the description lists all the missing ones. Example:
        /// with prerequisite m1 done and m2 not done, the result is false with one line naming m2.
        /// The skip flag forces true after the list is built, so the description can be non-empty
        /// while the lock panel is hidden.
        /// </summary>
        private bool CanUserPlayCurrentMap (out string lockDescription)
        {   
            
            lockDescription = string.Empty;
            bool missionCanBePlayed = true;
            // check for locks
            foreach(string prereqMissionId in associatedMission.prerequisite_completed_mission_ids)
            {
                if(!userModel.HasCompletedMission(prereqMissionId))
                {
                    missionCanBePlayed = false;
                    // add to lock description
                    lockDescription += "Complete mission " + prereqMissionId + ".\n";
                }
            }
            if (GameProperties.skipMissionPrerequisites)
            {
                return true;
            }

            return missionCanBePlayed;
        }

        /// <summary>
        /// Appends the difficulty letter to the node id: pvemap_13 with HARD gives pvemap_13_b, and
        /// NO_DIFFICULTY leaves the id as it is. A difficulty that DiffToString cannot map adds an
        /// empty suffix, giving pvemap_13_.
        /// </summary>
        protected string GetMissionId ()
        {
            string s = currentNodeId;
            if(currentDifficulty != Difficulty.NO_DIFFICULTY)
            {
                string d = DiffToString(currentDifficulty);
                s += "_" + d;
            }
            return s;
        }

        /// <summary>
        /// This is the inverse of DiffToString for the letters a, b and c; any other string logs an
        /// error and maps to NONE.
        /// </summary>
        protected Difficulty StringToDifficulty (string diff)
        {
            switch(diff)
            {
                case "a":
                return Difficulty.NORMAL;
                case "b":
                return Difficulty.HARD;
                case "c":
                return Difficulty.VERY_HARD;
            }
            Logger.Error("Bad difficulty parse string : " + diff);
            return Difficulty.NONE;
        }
        protected string DiffToString (Difficulty diff)
        {
            switch (diff)
            {
                case Difficulty.NORMAL:
                return "a";
                case Difficulty.HARD:
                return "b";
                case Difficulty.VERY_HARD:
                return "c";
            }
            Logger.Error("Bad difficulty : " + diff.ToString());
            return string.Empty;
        }

        /// <summary>
        /// Open is judged by the container's local y. The open marker must sit above zero and the
        /// closed marker at or below it for the toggle to alternate.
        /// </summary>
        bool IsOpen ()
        {
            return m_detailsContainer.transform.localPosition.y > 0.0f;
        }

        void OnToggleOpenClose (InputDetectable input)
        {
            if(IsOpen())
            {
                // Each tween takes 0.25 seconds with cubic-in easing. The sprites switch when the
                // tween starts, not when it ends.
                openCloseAnim = m_detailsContainer.transform.localPositionTo(0.25f, closedMarker.transform.localPosition);
                openCloseAnim.easeType  = GoEaseType.CubicIn;
                Go.addTween(openCloseAnim);
                openSprite.SetActive(true);
                closeSprite.SetActive(false);
            }
            else
            {
                openCloseAnim = m_detailsContainer.transform.localPositionTo(0.25f, openMarker.transform.localPosition);
                openCloseAnim.easeType  = GoEaseType.CubicIn;
                Go.addTween(openCloseAnim);
                openSprite.SetActive(false);
                closeSprite.SetActive(true);
            }
        }
        
        public void OnClose (InputDetectable input)
        {
            if (userModel.currentCampaignMatch == null) // can only close ui of story map if there is no current match
            {
                audioService.PlayFX("Sounds/ui/solo_beeps_02", Vector3.zero, 0.6f);
                m_detailsContainer.SetActive(false);
                pveMapMissionDetailsClosedSignal.Dispatch();    
            }
        }

        /// <summary>
        /// Each difficulty button is ignored when the shown mission has no difficulty, when that
        /// difficulty is already shown, or while a campaign match is active.
        /// </summary>
        protected void OnNormalButton (InputDetectable input)
        {
            if(currentDifficulty == Difficulty.NO_DIFFICULTY)
            {
                return;
            }
            if( currentDifficulty != Difficulty.NORMAL
              && userModel.currentCampaignMatch == null)
            {
                SetDifficulty(Difficulty.NORMAL);
                Refresh();
            }
        }

        protected void OnHardButton (InputDetectable input)
        {
            if(currentDifficulty == Difficulty.NO_DIFFICULTY)
            {
                return;
            }
            if( currentDifficulty != Difficulty.HARD
                && userModel.currentCampaignMatch == null)
            {
                SetDifficulty(Difficulty.HARD);
                Refresh();
            }
        }

        protected void OnVeryHardButton (InputDetectable input)
        {
            if(currentDifficulty == Difficulty.NO_DIFFICULTY)
            {
                return;
            }
            if( currentDifficulty != Difficulty.VERY_HARD
                && userModel.currentCampaignMatch == null)
            {
                SetDifficulty(Difficulty.VERY_HARD);
                Refresh();
            }
        }

        /// <summary>
        /// After the surrender is sent, the local match is cleared and the panel returns to free
        /// difficulty selection. The node states are then refreshed so the map reflects the change.
        /// </summary>
        protected void OnSurrenderButton (InputDetectable input)
        {
            if(userModel.currentCampaignMatch != null)
            {
                // only surrender if you have an active campaign match
                matchService.SurrenderMatch(userModel.currentCampaignMatch);
                userModel.currentCampaignMatch = null;
                surrenderButton.gameObject.SetActive(false);
                SetDifficultyButtonsActive(true);
                HighlightCurrentDifficultyButton();
                // Refresh keeps the difficulty parsed from the surrendered match. If that match
                // had no suffix, currentDifficulty stays NO_DIFFICULTY, and the difficulty buttons
                // keep ignoring clicks until another node is selected.
                Refresh();
                pveMapRefreshNodeStatesSignal.Dispatch();
            }
        }


    }
}
