/*
 * Holds the one match being played and drives its scene lifecycle: LoadCurrentMatch checks a
 * match, builds and uploads its settings on the user's first turn, then sets it as queuedMatch. A
 * per-frame loop started in Init turns the queued match into currentMatch and loads the match
 * scene. Unloading waits for matchSceneLock, switches to the empty scene and refreshes match data,
 * and OnSceneLoaded clears the loading and unloading flags when each scene arrives. While either
 * flag is set the loop loads nothing, so a queued match waits until the previous one has fully
 * unloaded. Update, complete and acknowledge calls send currentMatch's state to matchService, so
 * they need a loaded match.
 */
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.injector.api;
using Newtonsoft.Json;
using System;
using System.Collections;

namespace RalveZa {

	/// <summary>
	/// Current match service, helper service to load and save results of actual (gameplay) matches.
	/// </summary>
	public class CurrentMatchService : MonoBehaviour, ICurrentMatchService
    {
		/// <summary>
		/// Set from the start of UnloadCurrentMatchCoroutine until OnSceneLoaded sees the empty
		/// scene; while true, LoadMatchSceneLoop loads nothing.
		/// </summary>
		private bool matchSceneIsUnloading;
		/// <summary>
		/// Set just before the match scene load is dispatched and cleared when OnSceneLoaded sees
		/// the match scene; it also blocks LoadMatchSceneLoop.
		/// </summary>
		private bool matchSceneIsLoading;
		/// <summary>
		/// Match waiting for LoadMatchSceneLoop; set by QueueLoadMatchSceneRequest and cleared once
		/// it becomes currentMatch. While non-null it makes LoadCurrentMatch refuse a second plain
		/// load and keeps menu music from restarting after an unload.
		/// </summary>
		private MatchVO queuedMatch;

        /// <summary>
        /// The current match.
        /// </summary>
        /// <value>The current match.</value>
        public MatchModel currentMatch { get; private set; }

		//-------------------------------------------------------------------------
		// Injectable properties
		//-------------------------------------------------------------------------

		[Inject]
		public IObjectivesService objectivesServices { get; set; }

		[Inject]
		public IUnitPrefabService unitPrefabService{ get; set;}

		[Inject]
		public IMatchService matchService { get; set; }

		[Inject]
		public IMessageService messageService { get; set; }

		[Inject]
		public IPlayerCommandSerializer<string> stringSerializer { get; set; }

		[Inject]
		public LoadMatchSceneBeginSignal loadMatchSceneBeginSignal { get; set; }

		[Inject]
		public IVersionedKeyedGameDataProvider<MapVO> mapData { get; set; }

		[Inject]
		public IUserModel userModel { get; set; }

		[Inject]
		public INotificationService notificationService { get; set; }

		[Inject]
		public LoadSceneSignal loadSceneSignal { get; set; }

		[Inject]
		public SceneLoadedSignal sceneLoadedSignal { get; set; }

		[Inject]
		public GoToBattlesMenuSignal goToBattlesMenuSignal { get; set; }

		[Inject]
		public GoToCampaignSignal goToCampaignSignal { get; set; }

		[Inject]
		public GoToUISceneSignal goToUISceneSignal {get; set;} //Dispatched to finish ftue

		[Inject]
		public IInventoryService inventoryService { get; set; }

		[Inject]
		public IArmyLineSaveManager armyLineSaveManager { get; set; }

		[Inject]
		public IMatchSceneLock matchSceneLock { get; set; }

		[Inject]
		public IAudioService audioService { get; set; }

		[Inject]
		public SendMatchLoadAnalyticsSignal sendMatchLoadAnalyticsSignal { get; set; }

		[Inject]
		public IGraphicsOptionsService graphicsOptionsService {get; set; }

		[Inject]
		public IMatchDataController matchDataController { get; set; }

		[Inject]
		public IVersionedKeyedGameDataProvider<MissionVO> missionData { get; set; }

		[Inject]
		public IVersionedKeyedGameDataProvider<MatchSettingsVO> matchSettingsData { get; set; }

		[Inject]
		public IProductService productService {get; set;}

		//-------------------------------------------------------------------------
		// Initialization
		//-------------------------------------------------------------------------
		/// <summary>
		/// Init this instance.
		/// </summary>
		[PostConstruct]
		public void Init()
		{
			// OnSceneLoaded is what clears the loading and unloading flags; without this listener
			// the loop would stay blocked after the first scene change.
			sceneLoadedSignal.AddListener(OnSceneLoaded);

			// Runs for the lifetime of this component, checking queuedMatch once per frame.
			StartCoroutine(LoadMatchSceneLoop());
		}

		//-------------------------------------------------------------------------
		// Public methods
		//-------------------------------------------------------------------------
		/// <summary>
		/// Loads the current match.
		/// </summary>
		public void LoadCurrentMatch(MatchVO matchVO)
		{
			// An INITIATING match may only be entered by the player whose turn it is.
			if (matchVO == null || (matchVO.state == MatchServerState.INITIATING.id && !matchService.IsMatchYourTurn(matchVO)))
			{
				Logger.Warn("Trying to loading into match with null matchVO or match where" +
				            " the state is INITIATING and you are not the current turn taker");
				return;
			}

			// Settings are built when the match has none yet, or on this user's first turn before
			// the user has a player entry in them.
			if (ShouldInitPlayerMatchSettings(matchVO))
			{
				MatchSettingsVO settings = null;
				// With no stored settings, the template comes from the map's default when the
				// match has no template id, and otherwise from the mission named by that id.
				if (string.IsNullOrEmpty(matchVO.match_settings))
				{
					if (string.IsNullOrEmpty(matchVO.match_template_id))
					{
						MapVO map = mapData [matchVO.map_id];
						settings = matchSettingsData [map.default_settings_id];
					}
					else if (missionData.ContainsKey (matchVO.match_template_id))
					{
						MissionVO mission = missionData [matchVO.match_template_id];
						settings = matchSettingsData [mission.match_settings_id];
					}
					else
					{
						messageService.ShowError ("Could not determine what match settings to load!");
						return;
					}
					// Only freshly chosen templates get static data hashes; settings already
					// stored on the match are used as deserialized.
					settings.staticMatchData = matchDataController.SerializeHashes (settings);
				}
				else
				{
					settings = JsonConvert.DeserializeObject<MatchSettingsVO>(matchVO.match_settings);
				}

				// Appends this user's entry; PlayerInitializedInMatch later counts these entries
				// to decide whether the player at a given index is set up.
				settings.playerMatchSettings.Add(matchService.CreatePlayerMatchSettings());
				// For CPU and PVE matches a second entry is appended at once, so both player slots
				// are filled in this single pass.
				if (matchVO.match_type == MatchType.CPU.id || matchVO.match_type == MatchType.PVE.id)
				{
					settings.playerMatchSettings.Add(matchService.CreatePlayerMatchSettings());

					// Without a template id there is no mission to read rewards from, so the
					// settings are saved without pve_reward.
					if (string.IsNullOrEmpty(matchVO.match_template_id))
					{
						Logger.Error ("PVE match with empty template_id, bo reward will be given for this match!");
						matchVO.match_settings = JsonConvert.SerializeObject (settings);
						matchService.UpdateMatchSettings (matchVO, settings, QueueLoadMatchSceneRequest, errorMessage => messageService.ShowError(errorMessage));
					}
					else
					{
						MissionVO mission = missionData[matchVO.match_template_id];
						// The mission's reward entries are fetched first; settings are serialized
						// and saved only inside this callback, so the match is queued after both
						// network calls return. The success flag is not read, and a null or empty
						// response leaves pve_reward null.
						productService.RequestProductEntries(mission.reward_entry_ids, null, (GetProductEntryResponseVO productResponse, bool success) => 
						{
							settings.pve_reward = GetCurrencyRewardData( productResponse );
							matchVO.match_settings = JsonConvert.SerializeObject(settings);
							matchService.UpdateMatchSettings(matchVO, settings, QueueLoadMatchSceneRequest, errorMessage => messageService.ShowError(errorMessage));
						});
					}

				}
				else
				{
					// For other match types only this user's entry is added before saving.
					matchVO.match_settings = JsonConvert.SerializeObject(settings);
					matchService.UpdateMatchSettings(matchVO, settings, QueueLoadMatchSceneRequest, errorMessage => messageService.ShowError(errorMessage));
				}
			}
			else if (queuedMatch == null)
			{
                // try to load match
                QueueLoadMatchSceneRequest(matchVO);
			}
			else
			{
				// Reached only when no settings setup is needed and another match is already
				// waiting.
				Logger.Error("Match already queued to load.");
			}
		}

		// Return pve reward formated as in match_settings: {"currency_soft", some_amount}
		public Dictionary<string, int> GetCurrencyRewardData( GetProductEntryResponseVO productResponse)
		{
			// Takes the quantity of the first record of the first product entry that has any
			// records; e.g. records with quantities 50 and 20 give {currency_soft: 50}. A null
			// response, null items or no records give null.
			if( productResponse != null && productResponse.items != null)
			foreach( ProductEntryVO product in productResponse.items)
				foreach(ProductRecordVO record in product.product_records)
					return new Dictionary<string, int>{{"currency_soft", record.quantity}};
				
			return null;
		}

        /// <summary>
        /// Empty settings always need building. Otherwise the user must be on their first turn with
        /// no player entry yet; e.g. player index 1 at turn 2 with one entry in playerMatchSettings
        /// gives true.
        /// </summary>
        private bool ShouldInitPlayerMatchSettings(MatchVO matchVO)
        {
            if (string.IsNullOrEmpty(matchVO.match_settings))
            {
                return true;
            }
            else
            {
                int matchingPlayerIndex;

                bool usersFirstTurn = IsUsersFirstTurn(matchVO, userModel.id, out matchingPlayerIndex);
                bool hasInitialized = PlayerInitializedInMatch(matchVO, matchingPlayerIndex);
                return usersFirstTurn && !hasInitialized;
            }
        }

        /// <summary>
        /// A player counts as initialized when the settings list has more entries than the player's
        /// index, e.g. index 1 with two entries. For index -1 any non-null list counts as
        /// initialized.
        /// </summary>
        private static bool PlayerInitializedInMatch(MatchVO matchVO, int userPlayerIndex)
        {
            if (!string.IsNullOrEmpty(matchVO.match_settings))
            {
                MatchSettingsVO settings = JsonConvert.DeserializeObject<MatchSettingsVO>(matchVO.match_settings);
                return settings.playerMatchSettings != null && userPlayerIndex < settings.playerMatchSettings.Count;
            }

            return false; 
        }

        /// <summary>
        /// Player 0's first turn is at turn count 0 and player 1's at 1 or 2. A user found at index
        /// 2 or later, or not found, ends at the error log with index -1 and false.
        /// </summary>
        private bool IsUsersFirstTurn(MatchVO matchVO, string userId, out int matchingPlayerIndex)
        {
            for (var index = 0; index < matchVO.players.Count; index++)
            {
                if (matchVO.players[index].id == userId)
                {
                    matchingPlayerIndex = index;
                    if (index == 0)
                    {
                        return matchVO.turns == 0;
                    }
                    else if (index == 1)
                    {
                        return (matchVO.turns == 1 || matchVO.turns == 2);
                    }
                }
            }
            Logger.Error(string.Format("Could not find user '{0}' in match '{1}'", userId, matchVO.match_id));
            matchingPlayerIndex = -1;
            return false;
        }

		/// <summary>
		/// Only records the match; LoadMatchSceneLoop picks it up on a later frame. It is also the
		/// success callback handed to UpdateMatchSettings.
		/// </summary>
		private void QueueLoadMatchSceneRequest(MatchVO match)
		{
			Logger.Log("Match queued for load", GameLoggerLevel.MATCH_SCENE_LOADER);
			queuedMatch = match;
		}

        /// <summary>
        /// Unloads the current match
        /// </summary>
		public void UnloadCurrentMatch(bool returnToPreviousUIView = true, MatchVO matchToLoadAfter = null)
		{
			// Graphics settings are reset at once, before the unload coroutine's first frame.
			graphicsOptionsService.ResetAllSettings();
			StartCoroutine(UnloadCurrentMatchCoroutine(returnToPreviousUIView, matchToLoadAfter));
		}

		/// <summary>
		/// Flagging the lock first and waiting for isLockClear lets code holding matchSceneLock
		/// finish before currentMatch is dropped.
		/// </summary>
		private IEnumerator UnloadCurrentMatchCoroutine(bool returnToPreviousUIView, MatchVO matchToLoadAfter)
		{
			Logger.Log("Unloading current match", GameLoggerLevel.MATCH_SCENE_LOADER);
			// Unity runs a coroutine up to its first yield inside StartCoroutine, so this flag is
			// already set when UnloadCurrentMatch returns and LoadMatchSceneLoop cannot start a
			// second unload.
			matchSceneIsUnloading = true;
			matchSceneLock.isMatchSceneQueuedForUnload = true;

			while(!matchSceneLock.isLockClear)
			{
				yield return null;
			}

			currentMatch = null;

			UIViewControllerMetaData meta = UINavigationController.ViewByViewId(ViewId.MATCHHUD);
			if(meta != null)
			{
				BasePresentableView matchPresentable = meta.presentable;
				if(matchPresentable != null)
				{
					// Detaches the listener added when the match was loaded, so hiding the HUD
					// later does not start another unload.
					matchPresentable.onHiding.RemoveListener( OnMatchHudPresenting );
				}
			}

			// The empty scene loads alongside the data refresh below; its arrival in OnSceneLoaded
			// ends the unload.
			StartCoroutine(LoadEmptySceneCoroutine());

            if (matchToLoadAfter != null)
            {
				// The next match loads only after match data is refreshed; the result values are
				// ignored, so it also proceeds after a failed refresh.
				matchDataController.LoadLatestData( (string id, bool ok, string status) =>
				{
					LoadCurrentMatch(matchToLoadAfter);
				});
            }
            else
            {
				// Local flag flipped by the callback; the loop below checks it once per frame
				// until the data has loaded.
				bool waitingForMatchData = true;
				matchDataController.LoadLatestData( (string id, bool ok, string status) =>
				{
					waitingForMatchData = false;
				});
				while(waitingForMatchData)
					yield return null;

	            if (returnToPreviousUIView)
	            {
					// An FTUE flow is ended here and goes to the UI scene instead of the battles
					// menu.
					if(Ftue.isFtueFlow)
					{
						Ftue.isFtueFlow = false;
                        goToUISceneSignal.Dispatch();
					}
					else
					{
                        goToBattlesMenuSignal.Dispatch();
					}
	            }
            }
		}

        private IEnumerator LoadEmptySceneCoroutine()
        {
			// Starts the music fade, then waits one frame before requesting the empty scene.
			audioService.FadePrimaryMusic(0f, 1f);
            yield return null;
            loadSceneSignal.Dispatch(GameScene.EMPTY);
        }

		/// <summary>
		/// Turn ends and match is acknowledged.
		/// </summary>
		/// <param name="onSuccess">On success.</param>
		/// <param name="onFailure">On failure.</param>
		public void AcknowledgeCurrentMatch(
		    CompleteMatchOperationSuccessHandler onSuccess,
		    MatchOperationFailureHandler onFailure)
		{
		    // Both handlers must be non-null; a null one throws before any request is sent.
		    if (onSuccess == null)
		    {
		        throw new ArgumentNullException("onSuccess");
		    }

		    if (onFailure == null)
		    {
		        throw new ArgumentNullException("onFailure");
		    }

		    // Reads currentMatch.id now, so a match must be loaded. On success notifications and
		    // objectives are handled before the caller's handler runs.
		    matchService.AcknowledgeAndDeleteMatch(
		        currentMatch.id,
		        (responseMatch, balanceUpdate, inventoryItems, updatedInventoryItems) =>
		    {
		        notificationService.RemoveNotificationsForMatch(responseMatch);
		        objectivesServices.HandleMatchCompletion(currentMatch);
		        onSuccess(responseMatch, balanceUpdate, inventoryItems, updatedInventoryItems);
		    },
		                                      onFailure
		        );
		}

		/// <summary>
		/// Completes the current match.
		/// </summary>
		/// <param name="previousSnapshot">Previous snapshot.</param>
		/// <param name="onSuccess">On success.</param>
		/// <param name="onFailure">On failure.</param>
		public void CompleteCurrentMatch(
			string previousSnapshot,
			CompleteMatchOperationSuccessHandler onSuccess,
			MatchOperationFailureHandler onFailure)
		{
            // Surrender takes precedence over a normal victory state.
            MatchServerState serverState = MatchServerState.COMPLETED_VICTORY;
            if (currentMatch.isSurrender)
            {
                serverState = MatchServerState.COMPLETED_SURRENDER;
            }

			// The final turn is uploaded first; CompleteMatch runs only in its success callback,
			// by which time currentMatch.vo holds the server's response.
			UpdateCurrentMatch(previousSnapshot, (matchVO) => {
				matchService.CompleteMatch(currentMatch.vo, serverState, currentMatch.winnerId, currentMatch.isSurrender, (match, bu, ii, uii) => 
				        {
							objectivesServices.HandleMatchCompletion(currentMatch);
							onSuccess(match, bu, ii, uii);
				        },
                        onFailure
                    );
            },
            onFailure
            );
		}

		/// <summary>
		/// Updates the current match.
		/// </summary>
		/// <param name="previousSnapshot">Previous snapshot.</param>
		/// <param name="onSuccess">On success.</param>
		/// <param name="onFailure">On failure.</param>
		public void UpdateCurrentMatch(
			string previousSnapshot,
			MatchOperationSuccessHandler onSuccess,
			MatchOperationFailureHandler onFailure)
		{
			// The work runs in a coroutine, so the request goes out two frames after this call.
			StartCoroutine(UpdateMatchCoroutine(previousSnapshot, onSuccess, onFailure));
		}

		/// <summary>
		/// Sends only metadata (snapshots and turn actions null) and copies back just metadata and
		/// update_sequence, leaving the rest of currentMatch.vo unchanged; both handlers are
		/// optional.
		/// </summary>
		public void UpdateMatchMetadata(Dictionary<string, string> metadata, MatchOperationSuccessHandler onSuccess = null, MatchOperationFailureHandler onFailure = null)
		{
			string matchId = currentMatch.id;
			string currentPlayerId = currentMatch.state.currentPlayerState.id;
            matchService.UpdateMatch(matchId, currentMatch.vo.update_sequence, null, null, null, currentPlayerId, metadata,
                (matchVO) => {
                    currentMatch.vo.metadata = matchVO.metadata;
                    currentMatch.vo.update_sequence = matchVO.update_sequence;
                    if (onSuccess != null) {
                        onSuccess(matchVO);
                    }
                },
                (errorMessage) => {
                    if (onFailure != null) {
                        onFailure(errorMessage);
                    }
                });
        }

		private IEnumerator UpdateMatchCoroutine(
			string previousSnapshot,
			MatchOperationSuccessHandler onSuccess,
			MatchOperationFailureHandler onFailure)
		{
			// Two frames pass before the match state is read, so changes made in those frames are
			// included in the upload.
			yield return null;
			yield return null;

			string matchId = currentMatch.id;
			string finalSnapshot = currentMatch.state.ToStateVo ().GetSerializedState ();
            string turnActions = currentMatch.turnActions.Serialize(stringSerializer);
			string nextPlayerId = currentMatch.state.playerStates.currentPlayerState.id;
            Dictionary<string, string> pointsMeta = new Dictionary<string, string>();
            foreach (PlayerStateModel playerState in currentMatch.state.playerStates)
            {
                // One metadata entry per player: the player id plus SCORE_KEY_SUFFIX maps to the
                // objectives bonus points as text; a repeated player id would throw from
                // Dictionary.Add.
                pointsMeta.Add(playerState.id + MatchService.SCORE_KEY_SUFFIX, playerState.objectivesBonusPoints.ToString());
            }

            // Sends the stored update_sequence with the previous and final snapshots; on success
            // the whole vo is replaced, so the next update sends whatever update_sequence the
            // server returned.
            matchService.UpdateMatch(
                matchId,
                currentMatch.vo.update_sequence,
                previousSnapshot,
                finalSnapshot,
                turnActions,
                nextPlayerId,
                pointsMeta,
                (matchVO) => {
                    currentMatch.vo = matchVO;

                    if (onSuccess != null)
                    {
                        onSuccess (matchVO);
                    }
                },
                onFailure);
		}

		//-------------------------------------------------------------------------
		// Private methods
		//-------------------------------------------------------------------------

		private IEnumerator LoadMatchSceneLoop()
		{
			while(true)
			{
				// Yielding at the top of each pass keeps this to one check per frame.
				yield return null;

				// Nothing happens while a scene transition is in progress.
				if(matchSceneIsUnloading || matchSceneIsLoading)
				{
					continue;
				}

				if(queuedMatch != null)
				{
					// A loaded match is unloaded first without navigating away; queuedMatch stays
					// set and is loaded on a later frame once currentMatch is null and both flags
					// are clear.
					if(currentMatch != null)
					{
						UnloadCurrentMatch( false );
					}
					else
					{
						Logger.Log("Loading match", GameLoggerLevel.MATCH_SCENE_LOADER);
						// Listeners get the match 0.2 seconds before currentMatch is set.
						loadMatchSceneBeginSignal.Dispatch(queuedMatch);
						yield return new WaitForSeconds(0.2f);

						MapVO mapVO = mapData.GetItemData(queuedMatch.map_id);
						currentMatch = new MatchModel(queuedMatch, mapVO);

						// Cleared before the scene load so the next pass does not load it again.
						queuedMatch = null;

						UIViewControllerMetaData meta = UINavigationController.ViewByViewId(ViewId.MATCHHUD);
						if(meta != null)
						{
							BasePresentableView matchPresentable = meta.presentable;
							if(matchPresentable != null)
							{
								// Hiding the match HUD is taken as leaving the match and starts an
								// unload.
								matchPresentable.onHiding.AddListener( OnMatchHudPresenting );
							}
						}

						// switch to match scene after all match has been set
						matchSceneIsLoading = true;
						// The flag is set before this dispatch so OnSceneLoaded can pair the
						// resulting MATCH scene event with this load.
						loadSceneSignal.Dispatch(GameScene.MATCH);
						sendMatchLoadAnalyticsSignal.Dispatch(MatchLoadAnalyticsState.INIT);
					}
				}
			}
		}

		private void OnMatchHudPresenting()
		{
			Logger.Log("Detected match exit, unloading current match.", GameLoggerLevel.MATCH_SCENE_LOADER);
			UnloadCurrentMatch( false );
		}

		private void OnSceneLoaded(Scene scene)
		{
			// Only scene events matching a transition in progress change state; other scene loads
			// are ignored.
			if(scene == GameScene.MATCH && matchSceneIsLoading)
			{
				matchSceneIsLoading = false;
				Logger.Log("Match scene load complete.", GameLoggerLevel.MATCH_SCENE_LOADER);
			}
			else if(scene == GameScene.EMPTY && matchSceneIsUnloading)
			{
				scene.loaded = false;
				matchSceneIsUnloading = false;
				matchSceneLock.isMatchSceneQueuedForUnload = false;
				//Clear the match dialog container
				messageService.RemoveDialogContainer("MATCH_DIALOG_CONTAINER");
				//Clear all the cached units
				unitPrefabService.ClearUnits();
				// Runs after the unit cache is cleared so the assets it held can be freed.
				Resources.UnloadUnusedAssets();
				Logger.Log("Match scene unload complete.", GameLoggerLevel.MATCH_SCENE_LOADER);

				// Menu music only starts when no match is waiting to load next.
				if (queuedMatch == null)
				{
					audioService.PlayMusic("Sounds/music/garage_loop2", 0f, false);
					audioService.FadePrimaryMusic(0.3f, 1f);
				}
			}
		}
	}
}
