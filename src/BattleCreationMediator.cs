/*
 * Drives the create-battle screen, where the player picks a friend as opponent and then a map. On
 * config ready it clears both choices, disables start, and requests friends. The friends callback
 * fills the friends list and then the map list from the PvP map data. Clicking a cell stores the
 * friend's turbo_user_id or the map id and works out again whether start is allowed. Start creates
 * a PvP match when both are set and otherwise dispatches quick match; that second path is the one
 * the no-friends view leads to.
 */
using strange.extensions.injector.api;
using System.Collections.Generic;

namespace RalveZa
{
	public class BattleCreationMediator : ListenerMediator
	{
        /// <summary>
        /// Both ids stay empty until a cell is clicked. A battle counts as ready only when neither
        /// id is null or empty.
        /// </summary>
        private string opponentId = string.Empty;
        private string mapId = string.Empty;

        [Inject]
        public BattleCreationView view { get; set; }

        [Inject]
        public IMessageService messageService { get; set; }

        [Inject]
        public IMatchService matchService { get; set; }

        [Inject]
        public IFriendsService friendService { get; set; }

        [Inject]
        public INavigationService navigationService { get; set; }

        [Inject]
        public ICurrentMatchService currentMatchService { get; set; }

        [Inject]
        public ITriggerDataProvider triggerDataProvider { get; set; }

        [Inject]
        public IVersionedKeyedGameDataProvider<PvpMapVO> pvpMapData { get; set; }

        [Inject]
        public LoadQuickMatchSignal loadQuickMatchSignal { get; set; }

        [Inject]
        public IInjectionBinder injectionBinder { get; set; }

        protected override void OnConfigReady()
        {
			base.OnConfigReady();

            // Cleared on each config ready so a choice from an earlier visit doesn't carry into
            // this one; with both empty, the start button begins disabled.
            this.opponentId = string.Empty;
            this.mapId = string.Empty;
            
            view.SetStartActive(CheckIfBattleReady());
	    	view.SetTitlesActive(false);
	    	
	    	InitObjectives();
	    	
            // Everything after this, including the map list, waits for this callback.
            friendService.RequestFriends(OnFriendsRetrieved);

        }

        protected override void RegisterListeners()
        {
            base.RegisterListeners();

            this.RegisterListener(view.startBattleInputDetectable.inputClickSignal, OnStartBattle);
			this.RegisterListener(view.viewBackButtonActivationSignal, OnBackButton);
        }
        
        private void OnBackButton()
        {
        	navigationService.PopModalView();
        }

        private void OnFriendsRetrieved(List<FriendVO> friends, bool success)
        {
            // On failure nothing is shown: the titles stay hidden and the map list is never
            // filled.
            if (!success)
            {
                return;
            }

            // With no friends the map list is skipped too, so opponentId stays empty and start
            // leads to quick match.
            if (friends.Count == 0)
            {
            	view.SetNoFriendsView();
            	return;
            } 

            view.SetTitlesActive(true);
            
            FriendsListViewDataSource friendsListViewDataSource = view.friendsListView.gameObject.GetAndAddIfMissingComponent<FriendsListViewDataSource>();

            // Injection and assignment happen only while the list has no data source, so a later
            // friends result reuses the one already set up.
            if (view.friendsListView.listViewDataSource == null)
            {
            	// process the field injections for the IListViewDataSource
            	// a couple of models had to be injected for IListViewDataSource to work
            	injectionBinder.injector.Inject(friendsListViewDataSource);
            	
            	view.friendsListView.listViewDataSource = friendsListViewDataSource;
            }

            if (friendsListViewDataSource == null)
            {
                Logger.Warn("Data source of type FriendsListViewDataSource not found for gameObject: " + view.friendsListView.ToString());
                return;
            }

            // The click handler is set each time, after the new data.
            friendsListViewDataSource.SetData(friends);
            friendsListViewDataSource.OnListViewClicked = OnFriendClicked;
            view.friendsListView.Display();

            // Maps are listed only after a successful, non-empty friends result.
            RefreshMaps(pvpMapData.GetListData());
        }

        private void RefreshMaps(List<PvpMapVO> maps)
        {
            MapsListViewDataSource mapsListViewDataSource = view.mapsListView.gameObject.GetAndAddIfMissingComponent<MapsListViewDataSource>();

            if (view.mapsListView.listViewDataSource == null)
            {
	            // process the field injections for the IListViewDataSource
	            // a couple of models had to be injected for IListViewDataSource to work
	            injectionBinder.injector.Inject(mapsListViewDataSource);
            	
            	view.mapsListView.listViewDataSource = mapsListViewDataSource;
            }

            if (mapsListViewDataSource == null)
            {
                Logger.Warn("Data source of type FriendsListViewDataSource not found for gameObject: " + view.mapsListView.ToString());
                return;
            }

            mapsListViewDataSource.SetData(maps);
            mapsListViewDataSource.OnCellClickedInputData = OnMapClicked;

            view.mapsListView.Display();
        }

        private void OnFriendClicked(FriendVO friend)
        {
            this.opponentId = friend.turbo_user_id;
            view.SetStartActive(CheckIfBattleReady());
        }

        private void OnMapClicked(PvpMapVO map)
        {
            this.mapId = map.id;
            view.SetStartActive(CheckIfBattleReady());
        }

        /// <summary>
        /// Examples: opponent "a" with map "" gives false; both set gives true.
        /// </summary>
        private bool CheckIfBattleReady()
        {
            return (!string.IsNullOrEmpty(opponentId) && !string.IsNullOrEmpty(mapId));
        }

        private void OnStartBattle(InputDetectable input)
        {
            // The button is disabled at once so a second tap can't start a second request.
            view.SetStartActive(false);
            

            if (CheckIfBattleReady())
            {
                this.messageService.ShowMessage("Creating match...");
                this.matchService.CreatePVPMatch(mapId, opponentId, OnMatchCreated, OnError);
            }
            else
            {
                // Reached when start was enabled without both choices, as SetNoFriendsView does.
                loadQuickMatchSignal.Dispatch();
            }

        }

        private void OnMatchCreated(MatchVO matchVO)
        {
            this.messageService.HideMessage();
            // The created match is passed on to the current-match service, which loads it.
            this.currentMatchService.LoadCurrentMatch(matchVO);
            
        }

        private void OnError(string errorMessage)
        {
            this.messageService.ShowError(errorMessage);
        }

        private void InitObjectives()
        {
        	// The key is resolved inside the view, which puts it after the localized goal prefix.
        	view.SetObjectiveDescription("DESTRUCTION_DESCR");		
        }
	}
}
