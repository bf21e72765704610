/*
 * Keeps the local player's matches in three in-memory collections and runs match operations
 * against the server as asynchronous request objects. Most public operations build a request VO,
 * attach onSuccess and onFailure lambdas and hand it to the network service. Responses are merged
 * into the collections by update sequence, and some merges are announced through the match
 * operation signal. Match creation goes through CreateMatch, which picks settings from a mission
 * template, the map default or the caller before sending. Completion archives the match locally,
 * works out per-seat currency rewards and then asks the server to complete it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using RalveZa;
using ProductEntryId = System.String;
using UnitDataId = System.String;
using UnitClassId = System.String;

namespace RalveZa
{
	public class MatchService: IMatchService
	{
		MatchCollection _matches;             // All matches FOR ME ONLY. Opponent matches are excluded.
		/// <summary>
		/// Matches fetched as active, by id, or returned from create and update calls; an entry is
		/// replaced only by one with a higher update_sequence.
		/// </summary>
		MatchCollection _activeMatches;
		/// <summary>
		/// Matches from the archived query, plus those moved here by ArchiveMatch when a match is
		/// completed.
		/// </summary>
		MatchCollection _archivedMatches;

		/// <summary>
		/// Does nothing, because the injected properties below are not set yet at this point; setup
		/// waits for PostConstruct.
		/// </summary>
		public MatchService()
		{}
		
		[Inject]
		public IUserModel userModel {get; set;}
		
		[Inject]
		public IVersionedKeyedGameDataProvider<string> matchResultData { get; set; }
		
		[Inject]
		public INetworkService networkService {get; set;}
		
		[Inject]
		public IMessageService messageService { get; set; }
		
		[Inject]
		public IVersionedKeyedGameDataProvider<MapVO> mapData { get; set; }
		
		[Inject]
		public IVersionedKeyedGameDataProvider<MissionVO> missionData { get; set; }
		
		[Inject]
		public IVersionedKeyedGameDataProvider<MatchSettingsVO> matchSettingsData { get; set; }
		
		[Inject]
		public MatchOperationSignal matchOperationSignal { get; set; }
		
		[Inject]
		public NotificationServiceSignal notificationServiceSignal { get; set; }
		
		[Inject]
		public IInventoryService inventoryService { get; set; }

		[Inject]
		public IArmyLineSaveManager armyLineSaveManager { get; set; }

		[Inject]
		public IMatchDataController matchDataController { get; set; }

		[Inject]
		public IUnitDataProvider unitData { get; set; }

		[Inject]
		public IEntityUpgradeService entityUpgradeService { get; set; }

		[Inject]
		public IProductService productService { get; set; }

		/// <summary>
		/// SkirmishMatches and PracticeMatches test for these keys in match metadata. YourPoints
		/// and OpponentPoints look for SCORE_KEY_SUFFIX inside a metadata key together with a
		/// player id.
		/// </summary>
		public static string SKIRMISH_SCENARIO_META_KEY = "skirmish_scenario";
		public static string PRACTICE_MODE_META_KEY = "practice_mode";
		public static string SCORE_KEY_SUFFIX = "_score";

		/// <summary>
		/// Number of days in a limited-length match; TurnsLeft counts down from it. It is static
		/// and writable, so changing it affects every instance.
		/// </summary>
		public static int MATCH_LENGTH = 7;

		/// <summary>
		/// Subscribes to notifications and creates the three empty collections. A method that
		/// touches the collections before this has run would find the fields null.
		/// </summary>
		[PostConstruct]
		public void PostConstruct()
		{
			RegisterListeners();
			_matches = new MatchCollection();
			_activeMatches = new MatchCollection();
			_archivedMatches = new MatchCollection();
		}

		private void RegisterListeners()
		{
			notificationServiceSignal.AddListener(OnMatchNotifications);
		}

		/// <summary>
		/// Both public retrieval methods share one helper. They differ only in the sentinel id they
		/// send and the collection that receives the results.
		/// </summary>
		public void RetrieveAllActiveRemoteMatches(MatchCollectionOperationSuccessHandler onSuccess = null, MatchOperationFailureHandler onFailure = null)
		{
			InternalRetrieveAllArchivedRemoteMatches(MatchId.ALL_ACTIVE.id,  _activeMatches, onSuccess, onFailure);
		}

		public void RetrieveAllArchivedRemoteMatches(MatchCollectionOperationSuccessHandler onSuccess = null, MatchOperationFailureHandler onFailure = null)
		{
			InternalRetrieveAllArchivedRemoteMatches(MatchId.ALL_ARCHIVED.id, _archivedMatches, onSuccess, onFailure);
		}

		/// <summary>
		/// Fetches by a single id. A null or empty result clears the target collection but leaves
		/// _matches untouched; otherwise each match is merged through UpdateMatches, which also
		/// updates _matches and dispatches signals. onSuccess then gets the raw list, which may be
		/// null, and failures go to onFailure or, if there is none, to the log.
		/// </summary>
		private void InternalRetrieveAllArchivedRemoteMatches(string matchId, MatchCollection collection, MatchCollectionOperationSuccessHandler onSuccess, MatchOperationFailureHandler onFailure)
		{
			GetMatchRequestVO vo = new GetMatchRequestVO(new List<string> { matchId });
			vo.onSuccess = (MatchResponseVO matchResponseVO) =>
			{
				if (matchResponseVO.matches == null || matchResponseVO.matches.Count == 0)
				{
					collection.Clear();
				}
				else
				{
					UpdateMatches(matchResponseVO.matches, collection);
				}

				if (onSuccess != null)
				{
					onSuccess(matchResponseVO.matches);
				}
			};

			vo.onFailure = (MatchResponseVO response) =>
			{
				if (onFailure != null)
				{
					onFailure.Invoke(response.return_info);
				}
				else
				{
					Logger.Error(response.return_info);
				}
			};

			networkService.ExecuteRequest<MatchResponseVO>(vo);
		}

		/// <summary>
		/// Merges the requested matches into _activeMatches whatever their state. Null or empty ids
		/// return early: onSuccess gets null, an error is logged and no request is sent.
		/// OnMatchNotifications calls this with no callbacks.
		/// </summary>
		public void RetrieveMatchesWithMatchIds(List<string> matchIds, MatchCollectionOperationSuccessHandler onSuccess = null, MatchOperationFailureHandler onFailure = null)
		{
			if (matchIds == null || matchIds.Count == 0)
			{
				if (onSuccess != null)
				{
					onSuccess(null);
				}

				Logger.Error("No matches retrieved: " + ListUtil.PrintElements(matchIds));
				return;
			}

			GetMatchRequestVO vo = new GetMatchRequestVO(matchIds);
			vo.onSuccess = (MatchResponseVO response) =>
			{
				if (response.matches != null && response.matches.Count > 0)
				{
					UpdateMatches(response.matches, _activeMatches);
				}

				if (onSuccess != null)
				{
					onSuccess(response.matches);
				}
			};

			vo.onFailure = (MatchResponseVO response) =>
			{
				if (onFailure != null)
				{
					onFailure.Invoke(response.return_info);
				}
				else
				{
					Logger.Error(response.return_info);
				}
			};

			networkService.ExecuteRequest<MatchResponseVO>(vo);
		}

		/// <summary>
		/// Chains requests. The matchmaker returns a transaction id, which is looked up as an item
		/// whose data field is the created match id. That item is deleted without waiting, and the
		/// match is fetched, given default settings if it has none, merged into _activeMatches and
		/// passed to onSuccess. onMatchFound fires as soon as the matchmaker answers, before the
		/// match is loaded.
		/// </summary>
		public void EnterMatchmaking(string mapId, Action onMatchFound, MatchOperationSuccessHandler onSuccess, MatchOperationFailureHandler onFailure)
		{
			if (onSuccess == null)
			{
				throw new ArgumentNullException("onSuccess");
			}

			if (onFailure == null)
			{
				throw new ArgumentNullException("onFailure");
			}

			EnterMatchmakerRequestVO vo = new EnterMatchmakerRequestVO(MatchType.PVP, mapId, null, matchDataController.GetMatchDataVersions());
			vo.onSuccess = (MatchmakerResponseVO response) =>
			{
				if (onMatchFound != null)
				{
					onMatchFound();
				}

				GetItemRequestVO getItemRequestVO = new GetItemRequestVO();
				getItemRequestVO.item_id = new List<string> { response.matchmaker_txn_id };
				getItemRequestVO.onSuccess = (ItemResponseVO itemResponseVO) =>
				{
					if (itemResponseVO.items == null || itemResponseVO.items.Count == 0)
					{
						onFailure("Could not find match from matchmaker");
					}
					else
					{
						// Only the first item is used; any further items in the response are
						// ignored.
						ItemVO item = itemResponseVO.items[0];

						DeleteItemRequestVO deleteItemRequestVO = new DeleteItemRequestVO(item.item_id);
						// fire and forget
						networkService.ExecuteRequest<ItemResponseVO>(deleteItemRequestVO);

						GetMatchRequestVO getMatchRequestVO = new GetMatchRequestVO(new List<string> { item.data });
						getMatchRequestVO.onSuccess = (MatchResponseVO getCreatedMatchResponse) =>
						{
							// The last match in the response is treated as the created one, both
							// for filling in settings and for onSuccess.
							MatchVO createdMatch = getCreatedMatchResponse.matches.Last();
							//server-created matches have empty settings, so we initialize the default settings
							if (string.IsNullOrEmpty(createdMatch.match_settings))
							{
								// Defaults come from the map's default_settings_id, are copied
								// into a new MatchSettingsVO and stamped by InitMatchSettings,
								// then stored on the match as JSON before it is cached. No player
								// match settings are added on this path.
								MapVO map = mapData[createdMatch.map_id];
								MatchSettingsVO settings = new MatchSettingsVO(matchSettingsData[map.default_settings_id]);
								createdMatch.match_settings = JsonConvert.SerializeObject(InitMatchSettings(settings));
							}
							UpdateMatches(getCreatedMatchResponse.matches, _activeMatches);
							onSuccess(getCreatedMatchResponse.matches.Last());
						};

						getMatchRequestVO.onFailure = (MatchResponseVO getMatchResponse) =>
						{
							onFailure(getMatchResponse.return_info);
						};

						networkService.ExecuteRequest<MatchResponseVO>(getMatchRequestVO);
					}
				};

				getItemRequestVO.onFailure = (ItemResponseVO getItemResponse) =>
				{
					onFailure(getItemResponse.return_info);
				};

				networkService.ExecuteRequest<ItemResponseVO>(getItemRequestVO);
			};

			vo.onFailure = (MatchmakerResponseVO response) =>
			{
				onFailure(response.return_info);
			};
			
			networkService.ExecuteRequest<MatchmakerResponseVO>(vo);
		}

		public void CreateMissionMatch(MissionVO mission, MatchOperationSuccessHandler onSuccess, MatchOperationFailureHandler onFailure)
		{
			// The flag is set before the request, so it stays set even if creation fails. On
			// success the match is also stored as userModel.currentCampaignMatch before it is
			// forwarded.
			Ftue.isFtueFlow = true;
			CreatePVEMatch(
				mission,
				(MatchVO createdMatch) =>
				{
					userModel.currentCampaignMatch = createdMatch;
					onSuccess(createdMatch);
				},
				onFailure);
		}

		/// <summary>
		/// Same path as a mission match, but without setting Ftue.isFtueFlow or storing the current
		/// campaign match.
		/// </summary>
		public void CreateDailyInvasionMatch(MissionVO mission, MatchOperationSuccessHandler onSuccess, MatchOperationFailureHandler onFailure)
		{
			CreatePVEMatch(
				mission,
				onSuccess,
				onFailure);
		}

		public void CreatePVPMatch(string mapId, string opponentId, MatchOperationSuccessHandler onSuccess, MatchOperationFailureHandler onFailure)
		{
			if (onSuccess == null)
			{
				throw new ArgumentNullException("onSuccess");
			}

			if (onFailure == null)
			{
				throw new ArgumentNullException("onFailure");
			}

			MapVO map = mapData[mapId];
			MatchSettingsVO settings = new MatchSettingsVO(matchSettingsData[map.default_settings_id]);
			// Holds one player settings entry, for the local player only. Because the list is
			// non-null and the type is PVP, CreateMatch keeps it as it is instead of filling two
			// seats.
			settings.playerMatchSettings = new List<PlayerMatchSettingsVO>() {CreatePlayerMatchSettings()};
			
			CreateMatch(MatchType.PVP, mapId, opponentId, onSuccess, onFailure, settings);
		}
		
		public void CreatePassAndPlayMatch(string mapId, MatchSettingsVO settings, MatchOperationSuccessHandler onSuccess, MatchOperationFailureHandler onFailure)
		{
			if (onSuccess == null)
			{
				throw new ArgumentNullException("onSuccess");
			}

			if (onFailure == null)
			{
				throw new ArgumentNullException("onFailure");
			}
			
			// The opponent id is the fixed string "pnp", not a player id. If settings is null,
			// CreateMatch falls back to the map default.
			CreateMatch(MatchType.PNP, mapId, "pnp", onSuccess, onFailure, settings);
		}

		public void CreateCpuMatch(string mapId, MatchOperationSuccessHandler onSuccess, MatchOperationFailureHandler onFailure, MatchSettingsVO settings = null)
		{
			if (onSuccess == null)
			{
				throw new ArgumentNullException("onSuccess");
			}

			if (onFailure == null)
			{
				throw new ArgumentNullException("onFailure");
			}

			// The warning is logged on every call. Settings are optional and fall back to the map
			// default in CreateMatch.
			Logger.Warn("Hardcoding CEO selection for CPU Flow");
			
			CreateMatch(MatchType.CPU, mapId, "cpu", onSuccess, onFailure, settings);
		}

		/// <summary>
		/// Resolves settings in this order: a non-empty templateId loads the mission's
		/// match_settings_id, otherwise null settings load the map default, otherwise the caller's
		/// settings are wrapped in a new MatchSettingsVO. Player settings and pve_reward are filled
		/// only when missing, and hashes are stamped before sending. On success the new match is
		/// updated again with the data versions as metadata, and only that second response reaches
		/// onSuccess.
		/// </summary>
		private void CreateMatch(MatchType matchType, string mapId, string opponentId, MatchOperationSuccessHandler onSuccess, MatchOperationFailureHandler onFailure, MatchSettingsVO settings = null, Dictionary<string, int> pve_reward = null, string templateId = null)
		{
			if (onSuccess == null)
			{
				throw new ArgumentNullException("onSuccess");
			}

			if (onFailure == null)
			{
				throw new ArgumentNullException("onFailure");
			}

			MatchSettingsVO matchSettings = null;
			
			if (!string.IsNullOrEmpty(templateId))
			{
				// The template only chooses the settings; the map id still comes from the caller.
				// CreatePVEMatch passes mission.id here, so
				// missionData[mission.id].match_settings_id is used.
				matchSettings = new MatchSettingsVO(matchSettingsData[missionData[templateId].match_settings_id]);
			}
			else if (settings == null)
			{
				matchSettings = new MatchSettingsVO(matchSettingsData[mapData[mapId].default_settings_id]);
			}
			else
			{
				matchSettings = new MatchSettingsVO(settings);
			}
			
			// Both seats of a pass-and-play match play on this device, so both get this player's settings here.
			if (matchSettings.playerMatchSettings == null || matchType == MatchType.PNP)
			{
				// Both entries are built fresh from the local player's current units and army
				// lines.
				matchSettings.playerMatchSettings = new List<PlayerMatchSettingsVO>() { CreatePlayerMatchSettings(), CreatePlayerMatchSettings()};
			}
			
			// A reward already present in the resolved settings takes priority over the one passed
			// in. GetPVEMatchReward later reads pve_reward from the match's match_settings JSON.
			if (matchSettings.pve_reward == null)
			{
				matchSettings.pve_reward = pve_reward;
			}

			// Runs after all the fields above are filled, so SerializeHashes sees the final
			// settings object.
			matchSettings = InitMatchSettings(matchSettings);
			
			CreateMatchRequestVO vo = new CreateMatchRequestVO(matchType, mapId, opponentId, matchSettings, matchDataController.GetMatchDataVersions(), templateId);
			vo.onSuccess = (MatchResponseVO responseVO) =>
			{
				// Second round trip: only the first match of the create response is updated and
				// forwarded.
				UpdateMatch(
					responseVO.matches[0],
					matchDataController.GetMatchDataVersions(),
					(MatchVO matchVO) =>
					{
						onSuccess(matchVO);
					},
					(string error) =>
					{
						onFailure(error);
					}
				);
			};

			vo.onFailure = (MatchResponseVO responseVO) =>
			{
				onFailure(responseVO.return_info);
			};

			networkService.ExecuteRequest<MatchResponseVO>(vo);
		}
		
		/// <summary>
		/// A mission without reward entries creates its match directly. Otherwise the product
		/// entries are requested first, and the first record's quantity becomes the soft-currency
		/// reward. The product callback does not check its success flag; the match is still
		/// created, with a null reward when the response carries no records.
		/// </summary>
		private void CreatePVEMatch(MissionVO mission, MatchOperationSuccessHandler onSuccess, MatchOperationFailureHandler onFailure)
		{
			if (onSuccess == null)
			{
				throw new ArgumentNullException("onSuccess");
			}

			if (onFailure == null)
			{
				throw new ArgumentNullException("onFailure");
			}

			if (mission.reward_entry_ids == null || mission.reward_entry_ids.Count == 0)
			{	
				// no reward
				string id = mission.id;
				CreateMatch(MatchType.PVE, mission.map_id, "pve", onSuccess, onFailure, null, null, id);
			}
			else
			{	
				// request product reward
				productService.RequestProductEntries(mission.reward_entry_ids, null, (GetProductEntryResponseVO productResponse, bool success) => 
				{
					string id = mission.id;
					CreateMatch(MatchType.PVE, mission.map_id, "pve", onSuccess, onFailure, null, GetCurrencyRewardData(productResponse), id);
				});
			}
		}

		/// <summary>
		/// Returns a single currency_soft entry built from the first product record of the first
		/// entry that has any records. It returns null when the response or its items are null, or
		/// when no record exists. Example: entries [{records: []}, {records: [qty 25, qty 40]}]
		/// give {currency_soft: 25}.
		/// </summary>
		public Dictionary<string, int> GetCurrencyRewardData(GetProductEntryResponseVO productResponse)
		{
			if (productResponse != null && productResponse.items != null)
			{
				foreach (ProductEntryVO item in productResponse.items)
				{
					foreach (ProductRecordVO productRecordVO in item.product_records)
					{
						return new Dictionary<string, int>() { { "currency_soft", productRecordVO.quantity } };
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Mutates the given instance and returns that same instance.
		/// </summary>
		private MatchSettingsVO InitMatchSettings(MatchSettingsVO settings)
		{
			settings.staticMatchData = matchDataController.SerializeHashes(settings);	
			return settings;
		}


		/// <summary>
		/// Resends the match's current snapshots, turn actions and update_sequence unchanged,
		/// together with the new settings, and names the local user as next player. The returned
		/// match goes straight to onSuccess without being merged into any collection.
		/// </summary>
		public void UpdateMatchSettings(MatchVO match, MatchSettingsVO settings, MatchOperationSuccessHandler onSuccess, MatchOperationFailureHandler onFailure)
		{
			if (onSuccess == null)
			{
				throw new ArgumentNullException("onSuccess");
			}

			if (onFailure == null)
			{
				throw new ArgumentNullException("onFailure");
			}

			string nextPlayerId = userModel.id;
			
			
			UpdateMatchRequestVO vo = new UpdateMatchRequestVO(match.match_id, match.previous_snapshot, match.turn_actions, match.final_snapshot, nextPlayerId, settings);
			vo.update_sequence = match.update_sequence;
			vo.onSuccess = (MatchResponseVO response) =>
			{
				onSuccess(response.matches[0]);
			};

			vo.onFailure = (MatchResponseVO response) =>
			{
				onFailure(response.return_info);
			};

			networkService.ExecuteRequest<MatchResponseVO>(vo);
		}

		/// <summary>
		/// Sends a turn with the caller's update_sequence and the metadata to add. The last
		/// returned match is merged into _activeMatches only, with no change to _matches and no
		/// signal, and is passed to onSuccess.
		/// </summary>
		public void UpdateMatch(string matchId, long updateSequence, string previousSnapshot, string finalSnapshot, string turnActions, string nextPlayerId, Dictionary<string, string> meta, MatchOperationSuccessHandler onSuccess, MatchOperationFailureHandler onFailure)
		{
			if (onSuccess == null)
			{
				throw new ArgumentNullException("onSuccess");
			}

			if (onFailure == null)
			{
				throw new ArgumentNullException("onFailure");
			}

			UpdateMatchRequestVO vo = new UpdateMatchRequestVO(matchId, previousSnapshot, turnActions, finalSnapshot, nextPlayerId);
			vo.add_metadata = meta;
			vo.update_sequence = updateSequence;
			vo.onSuccess = (MatchResponseVO response) =>
			{
				MatchVO lastMatch = response.matches.Last();
				if (lastMatch != null)
				{
					UpdateMatchCollection(lastMatch, _activeMatches);
				}

				onSuccess(lastMatch);
			};

			vo.onFailure = (MatchResponseVO response) =>
			{
				onFailure(response.return_info);
			};

			networkService.ExecuteRequest<MatchResponseVO>(vo);
		}



		/// <summary>
		/// Metadata-only update used right after creation. Snapshots and actions are null, and the
		/// match's own current_turn_id is resent as next player. No update_sequence is set on this
		/// request.
		/// </summary>
		private void UpdateMatch(MatchVO match, Dictionary<string, string> meta, MatchOperationSuccessHandler onSuccess, MatchOperationFailureHandler onFailure)
		{
			if (onSuccess == null)
			{
				throw new ArgumentNullException("onSuccess");
			}

			if (onFailure == null)
			{
				throw new ArgumentNullException("onFailure");
			}
			
			UpdateMatchRequestVO vo = new UpdateMatchRequestVO(match.match_id, null, null, null, match.current_turn_id);
			vo.add_metadata = meta;
			vo.onSuccess = (MatchResponseVO response) =>
			{
				MatchVO lastMatch = response.matches.Last();
				if (lastMatch != null)
				{
					UpdateMatchCollection(lastMatch, _activeMatches);
				}

				onSuccess(lastMatch);
			};

			vo.onFailure = (MatchResponseVO response) =>
			{
				onFailure(response.return_info);
			};

			networkService.ExecuteRequest<MatchResponseVO>(vo);
		}

		/// <summary>
		/// Progress texts are set before sending and reset to null in onComplete. The payment
		/// travels with the "purchase-unlock" command. onSuccess receives the last returned match,
		/// the currency balance and the return code.
		/// </summary>
		public void UnlockMatch(string matchId, Dictionary<string, int> payment, MatchUnlockSuccessHandler onSuccess, MatchOperationFailureHandler onFailure)
		{
			if (onSuccess == null)
			{
				throw new ArgumentNullException("onSuccess");
			}

			if (onFailure == null)
			{
				throw new ArgumentNullException("onFailure");
			}

			messageService.SetNetworkProgressText("SKIRMISH_UNLOCK_TITLE", "SKIRMISH_UNLOCK_DESCRIPTION");

			UpdateMatchRequestVO vo = new UpdateMatchRequestVO(matchId, payment);
			vo.cmds = new List<string> { "purchase-unlock" };
			vo.progressHandlingTime = 1000;
			vo.onSuccess = (MatchResponseVO response) =>
			{
				onSuccess(response.matches.Last(), response.currency_balance, response.return_code);
			};

			vo.onFailure = (MatchResponseVO response) =>
			{
				onFailure(response.return_info);
			};

			vo.onComplete = (MatchResponseVO response) =>
			{
				messageService.SetNetworkProgressText(null, null);
			};

			networkService.ExecuteRequest<MatchResponseVO>(vo);
		}

		public void SurrenderMatch(MatchVO match)
		{
			// Assumes exactly two players; the winner is whichever seat is not the local user.
			// Example: the user is players[1] in a PVP match, so players[0].id is sent.
			string opponentId = userModel.id == match.players[0].id? match.players[1].id : match.players[0].id;
			// For CPU and PNP matches the match type id itself is sent as the winner id.
			string surrenderId = match.match_type == MatchType.CPU.id ? MatchType.CPU.id : match.match_type == MatchType.PNP.id? MatchType.PNP.id : opponentId;
			bool isSurrender = true;
			// No callbacks are passed, so a failure only reaches the log.
			InternalCompleteMatch(
				match,
				MatchServerState.COMPLETED_SURRENDER,
				surrenderId,
				isSurrender
			);
			
		}

		/// <summary>
		/// Completes with a null winner, so a non-PVE match sends no currency reward. Like
		/// SurrenderMatch, it passes no callbacks.
		/// </summary>
		public void DeclineMatch(MatchVO vo)
		{
			InternalCompleteMatch(vo, MatchServerState.COMPLETED_DECLINED, null, false);
		}

		/// <summary>
		/// Fetches the match again and hands back the first match with the balance and inventory
		/// lists from the response. No collection is updated.
		/// </summary>
		public void GetMatchRewards(string matchId,CompleteMatchOperationSuccessHandler onSuccess, MatchOperationFailureHandler onFailure)
		{
			GetMatchRequestVO vo = new GetMatchRequestVO(new List<string> { matchId });
			vo.onSuccess = (MatchResponseVO response) =>
			{
				onSuccess(response.matches[0], response.currency_balance, response.inventory_items, response.updated_inventory_items);
			};

			vo.onFailure = (MatchResponseVO response) =>
			{
				onFailure(response.return_info);
			};

			networkService.ExecuteRequest<MatchResponseVO>(vo);
		}

		/// <summary>
		/// Removes the match from _activeMatches if present, stores it in _archivedMatches and
		/// replaces it in _matches. It dispatches COMPLETE, or ADD when _matches did not hold it.
		/// The archived copy is subject to the update_sequence check; the _matches copy is not.
		/// </summary>
		public void ArchiveMatch(MatchVO match)
		{
			if(_activeMatches.Contains(match.match_id)) 
			{
				_activeMatches.Remove(_activeMatches[match.match_id]);
			}
			
			UpdateMatchVO(match, OperationType.COMPLETE, _archivedMatches);
		}

		public void CompleteMatch(MatchVO match, MatchServerState serverState, string winnerId, bool isSurrender, CompleteMatchOperationSuccessHandler onSuccess, MatchOperationFailureHandler onFailure)
		{
			if (onSuccess == null)
			{
				throw new ArgumentNullException("onSuccess");
			}

			if (onFailure == null)
			{
				throw new ArgumentNullException("onFailure");
			}

			InternalCompleteMatch(match, serverState, winnerId, isSurrender, onSuccess, onFailure);
		}

		/// <summary>
		/// Archives locally before the server call, so the match leaves _activeMatches even if
		/// completion then fails. Non-PVE rewards come from the per-seat table when a winner is
		/// given, and PVE rewards from the match's own pve_reward. The handlers are optional
		/// because SurrenderMatch and DeclineMatch pass none.
		/// </summary>
		private void InternalCompleteMatch(MatchVO matchVO, MatchServerState serverState, string winnerId, bool isSurrender, CompleteMatchOperationSuccessHandler onSuccess = null,
		                                   MatchOperationFailureHandler onFailure = null)
		{	
			ArchiveMatch(matchVO);
			
			List<Dictionary<string, int>> currencyReward = null;
			
			if(matchVO.match_type != MatchType.PVE.id)
			{
				currencyReward = winnerId == null ? null : GetCurrencyRewardData(matchVO, winnerId, isSurrender);	
			}
			else
			{
				currencyReward = GetPVEMatchReward(matchVO,winnerId,isSurrender);
			}
			
			CompleteMatchRequestVO vo = new CompleteMatchRequestVO(matchVO.match_id, serverState, winnerId, isSurrender, currencyReward);

			vo.update_sequence = matchVO.update_sequence;
			vo.onSuccess = (MatchResponseVO responseVO) =>
			{
				MatchVO completedMatch = null;
				// Scans every returned match; if the id appears more than once, the last one wins.
				foreach (MatchVO vo0 in responseVO.matches)
				{
					if (vo0.match_id == matchVO.match_id)
					{
						completedMatch = vo0;
					}
				}

				if (completedMatch != null)
				{
					if (onSuccess != null)
					{
						onSuccess(completedMatch, responseVO.currency_balance, responseVO.inventory_items, responseVO.updated_inventory_items);
					}
				}
				else if (onFailure != null)
				{
					onFailure("Server did not return completed match");
				}
				else
				{
					Logger.Error("Server did not return completed match");
				}
			};

			vo.onFailure = (MatchResponseVO response) =>
			{
				if (onFailure != null)
				{
					onFailure(response.return_info);
				}
				else
				{
					Logger.Error(response.return_info);
				}
			};

			networkService.ExecuteRequest<MatchResponseVO>(vo);
		}



		/// <summary>
		/// Two sequential requests: the rewards are read first, then the match is deleted.
		/// onSuccess gets the deleted match along with the reward data from the first call, and a
		/// failure in either step goes to onFailure.
		/// </summary>
		public void AcknowledgeAndDeleteMatch(string matchId, CompleteMatchOperationSuccessHandler onSuccess, MatchOperationFailureHandler onFailure)
		{
			if (onSuccess == null)
			{
				throw new ArgumentNullException("onSuccess");
			}

			if (onFailure == null)
			{
				throw new ArgumentNullException("onFailure");
			}

			GetMatchRewards(matchId,
				(MatchVO responseMatch, List<ItemVO> balanceUpdate, List<ItemVO> inventoryItems, List<ItemVO> updatedInventoryItems) =>
				{
					DeleteMatch(
						responseMatch,
						(MatchVO deletedMatch) =>
						{
							onSuccess(deletedMatch, balanceUpdate, inventoryItems, updatedInventoryItems);
						},
						onFailure
					);
				},
				onFailure
			);
		}

		/// <summary>
		/// Removes the match from _activeMatches only. _matches and _archivedMatches still hold it,
		/// so MatchExists and MatchById keep finding it. Success requires the server to return a
		/// match with the same id.
		/// </summary>
		public void DeleteMatch(MatchVO match, MatchOperationSuccessHandler onSuccess, MatchOperationFailureHandler onFailure)
		{
			if (onSuccess == null)
			{
				throw new ArgumentNullException("onSuccess");
			}

			if (onFailure == null)
			{
				throw new ArgumentNullException("onFailure");
			}

			DeleteMatchRequestVO vo = new DeleteMatchRequestVO(match.match_id);
			vo.onSuccess = (MatchResponseVO responseVO) =>
			{
				MatchVO deletedMatch = responseVO.matches.Find(m => m.match_id == match.match_id);
				
				if (deletedMatch != null)
				{
					//Ok to ask to delete match that isn't here
					if (_activeMatches.Contains(deletedMatch.match_id))
					{
						_activeMatches.Remove(deletedMatch.match_id);	
					}
					
					if (onSuccess != null)
					{
						onSuccess(deletedMatch);
					}
				}
				else if (onFailure != null)
				{
					onFailure("Server did not return deleted match");
				}
				else
				{
					Logger.Error("Server did not return deleted match");
				}
			};

			vo.onFailure = (MatchResponseVO response) =>
			{
				if (onFailure != null)
				{
					onFailure(response.return_info);
				}
				else
				{
					Logger.Error(response.return_info);
				}
			};

			networkService.ExecuteRequest<MatchResponseVO>(vo);
		}

		/// <summary>
		/// Looks in _matches, which holds each match merged through UpdateMatchVO, whether active
		/// or archived.
		/// </summary>
		public bool MatchExists(string id)
		{
			return _matches.Contains(id);
		}

		/// <summary>
		/// Filters _matches, not just the active ones, by the type's id.
		/// </summary>
		public MatchVO[] MatchesByType(MatchType type)
		{
			if (_matches.Count == 0)
			{
				return new MatchVO[]{};
			}
			return _matches.Where(delegate (MatchVO vo) { return vo.match_type.Equals(type.id); }).ToArray();
		}

		public List<MatchVO> MatchesOfTypeWithYourTurn(string matchType)
		{

			// Draws from _activeMatches. Matches in a completed victory or surrender state count
			// as your turn, so they land in this list rather than the their-turn list.
			return _activeMatches.Where((match) => IsMatchOfTypeYourTurn(match, matchType)).ToList();
		}

		public List<MatchVO> MatchesOfTypeWithTheirTurn(string matchType)
		{
			return _activeMatches.Where((match) => !IsMatchYourTurn(match) && match.match_type == matchType).ToList();
		}

		public List<MatchVO> PVPMatchesWithYourTurn()
		{
			return MatchesOfTypeWithYourTurn(MatchType.PVP.id);
		}

		public List<MatchVO> PVPMatchesWithOpponentTurn()
		{
			return MatchesOfTypeWithTheirTurn(MatchType.PVP.id);
		}

		/// <summary>
		/// Active matches that carry the skirmish key and whose state is initiating or in progress.
		/// </summary>
		public List<MatchVO> SkirmishMatches()
		{
			return _activeMatches.Where((match) => 
				match.metadata != null &&
				match.metadata.ContainsKey(SKIRMISH_SCENARIO_META_KEY) &&
				(match.state == MatchServerState.INITIATING.id || match.state == MatchServerState.INPROGRESS.id)
			).ToList();
		}

		public List<MatchVO> PracticeMatches()
		{
			List<MatchVO> practiceMatches = new List<MatchVO>();
			foreach (MatchVO match in _activeMatches)
			{
				if (match.metadata != null && match.metadata.ContainsKey(PRACTICE_MODE_META_KEY))
				{
					practiceMatches.Add(match);
				}
			}
			return practiceMatches;
		}

		public bool IsMatchOfTypeYourTurn(MatchVO match, string matchType)
		{
			return IsMatchYourTurn(match) && match.match_type == matchType;
		}

		public bool IsMatchPVPAndYourTurn(MatchVO match)
		{
			return IsMatchYourTurn(match) && match.match_type == MatchType.PVP.id;
		}

		public bool IsMatchPVPAndYourTurn(MatchVO match, string matchIdToExclude)
		{
			return IsMatchYourTurn(match) && match.match_type == MatchType.PVP.id && match.match_id != matchIdToExclude;
		}

		/// <summary>
		/// True when the local user holds the turn, or when the state is completed victory or
		/// surrender, whoever holds the turn. &amp;&amp; binds tighter than ||, so the null check
		/// guards only the state comparisons. A declined match does not count.
		/// </summary>
		public bool IsMatchYourTurn(MatchVO match)
		{
			return match.current_turn_id == userModel.id || match.state != null&& (match.state == MatchServerState.COMPLETED_SURRENDER.id || match.state == MatchServerState.COMPLETED_VICTORY.id);
		}

		public bool IsMatchPVPAndOpponentTurn(MatchVO match)
		{
			return !IsMatchYourTurn(match) && match.match_type == MatchType.PVP.id;
		}

		/// <summary>
		/// Parses match_settings JSON on each call and returns true as soon as any trigger id
		/// matches one of the two skirmish triggers.
		/// </summary>
		public bool IsMatchLimitedLength(MatchVO match)
		{
			List<string> rapidTriggers = new List<string>
			{
				"skirmish-standard-no-buildings",
				"skirmish-standard"
			};

			MatchSettingsModel serverMatchSettingsModel = new MatchSettingsModel(JsonConvert.DeserializeObject<MatchSettingsVO>(match.match_settings));

			foreach (string triggerId in serverMatchSettingsModel.triggerIds)
			{
				if(rapidTriggers.Contains(triggerId))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Two turns make one day, counting from day 1: turns 0 and 1 give day 1, turns 2 and 3
		/// give day 2, and turn 13 gives day 7.
		/// </summary>
		public int Day(int currentTurn)
		{
			return Mathf.FloorToInt(currentTurn / 2.0f) + 1;
		}

		/// <summary>
		/// Counts days remaining, including the current one. With MATCH_LENGTH 7: turn 0 gives 7,
		/// turn 12 (day 7) gives 1, and turn 14 (day 8) gives 0.
		/// </summary>
		public int TurnsLeft(int currentTurn)
		{
			return MATCH_LENGTH + 1 - Day(currentTurn);
		}

		public string TurnsLeftString(MatchVO match)
		{

			// A limited match shows a countdown: 1 gives "FINAL TURN", below 1 gives "NO MORE
			// TURNS", anything else gives the count. Other matches show the current day. The
			// strings are passed through Localization.Get.
			if(IsMatchLimitedLength(match))
			{
				int turnsLeft = TurnsLeft(match.turns);
				if (turnsLeft == 1)
				{
					return Localization.Get("FINAL TURN");
				}
				else if(turnsLeft <  1)
				{
					return Localization.Get("NO MORE TURNS");
				}
				return string.Format(Localization.Get("{0} TURNS LEFT"), turnsLeft);

			}

			int day = Day(match.turns);
			return string.Format(Localization.Get("TURN {0}"), day);
		}

		public int GetMatchLength()
		{	
			return MATCH_LENGTH;
		}

		/// <summary>
		/// Two warnings separate an unknown id from an id whose stored MatchVO is null; both cases
		/// return null.
		/// </summary>
		public MatchVO MatchById(string matchId)
		{
			if (!MatchExists(matchId))
			{
				Logger.Warn(string.Format("Loading Match that doesn't exist: {0}", matchId));
				return null;
			}

			MatchVO result = _matches.GetMatch(matchId);
			if (result == null)
			{
				Logger.Warn(string.Format("Loading Match that with invalid MatchVO: {0}", matchId));
				return null;
			}

			return result;
		}

		/// <summary>
		/// Returns the first player whose id differs from the local user's, or null when the list
		/// is empty or holds only the user.
		/// </summary>
		public PlayerVO Opponent(MatchVO match)
		{
			foreach (PlayerVO player in match.players)
			{
				if (player.id != userModel.id)
				{
					return player;
				}
			}
			return null;
		}

		/// <summary>
		/// Uses the first key found that contains both the user id and "_score", and returns its
		/// string value without parsing. Missing metadata or no matching key gives "0".
		/// </summary>
		public string YourPoints(MatchVO match)
		{
			if (match.metadata == null)
			{
				return "0";
			}
			foreach (string key in match.metadata.Keys)
			{
				if (key.Contains(userModel.id) && key.Contains(SCORE_KEY_SUFFIX))
				{
					return match.metadata[key];
				}
			}
			return "0";
		}

		/// <summary>
		/// Same lookup for the opponent. The opponent's id is read directly, so Opponent must find
		/// a player.
		/// </summary>
		public string OpponentPoints(MatchVO match)
		{
			if (match.metadata == null)
			{
				return "0";
			}
			PlayerVO opponent = Opponent(match);
			foreach (string key in match.metadata.Keys)
			{
				if (key.Contains(opponent.id) && key.Contains(SCORE_KEY_SUFFIX))
				{
					return match.metadata[key];
				}
			}
			return "0";
		}

		/// <summary>
		/// Only players[0] can earn a PVE reward. A non-surrender win by that seat wraps the stored
		/// pve_reward in a one-element list; any other outcome gives null. The wrapped reward is
		/// itself null when the match was created without one.
		/// </summary>
		private List<Dictionary<string, int>> GetPVEMatchReward(MatchVO matchVO, string winnerId, bool isSurrender)
		{
			// if player one won and there is reward and no surrender
			if(!isSurrender && matchVO.players[0].id == winnerId)
			{
				MatchSettingsVO matchSettingsVO = JsonConvert.DeserializeObject<MatchSettingsVO>(matchVO.match_settings);
				return new List<Dictionary<string, int>>() { matchSettingsVO.pve_reward };
			}
			return null;
		
		}

		/// <summary>
		/// Column 4 of each seat's row holds its total, so the result is [first seat total, second
		/// seat total].
		/// </summary>
		public int[] CalculateMatchCurrencyReward(MatchVO matchVo, string winnerId, bool isSurrender)
		{
			int[,] itemizedReward = CalculateItemizedMatchCurrencyReward(matchVo, winnerId, isSurrender);
			int[] rewardValues = new int[2] { itemizedReward[0, 4], itemizedReward[1, 4] }; //get index 4 which is total reward amount
			return rewardValues;
		}

		/// <summary>
		/// Builds a 2×5 table with one row per seat, in the order of players. The columns are: 0
		/// match-type bonus, 1 victory or defeat, 2 response reward from the final snapshot, 3
		/// daily boost, 4 sum of columns 0–3.
		/// </summary>
		public int[,] CalculateItemizedMatchCurrencyReward(MatchVO matchVo, string winnerId, bool isSurrender)
		{
			int[,] reward = new int[2, 5] {
				{0, 0, 0, 0, 0}, // the first seat
				{0, 0, 0, 0, 0}  // the second seat
				};

			// Any winnerId other than players[0].id counts as a second-seat win, including null or
			// a match type id sent by SurrenderMatch.
			bool firstSeatWon = true;
			if (matchVo.players[0].id != winnerId)
			{
				firstSeatWon = false;
			}

			if(firstSeatWon)
			{
				// Values are read from matchResultData as strings and parsed with Int32.Parse,
				// which throws if a value is not an integer.
				reward[0, 1] = Int32.Parse(matchResultData["soft_victory"]);
				reward[1, 1] = Int32.Parse(matchResultData["soft_defeat"]);
			}
			else
			{
				reward[1, 1] = Int32.Parse(matchResultData["soft_victory"]);
				reward[0, 1] = Int32.Parse(matchResultData["soft_defeat"]);
			}

			// Example, with soft_custom 10, soft_victory 50, soft_defeat 20, response rewards 5
			// and 0, and the first seat winning a PVP match: row 0 is 10, 50, 5, 0, 65 and row 1
			// is 10, 20, 0, 0, 30. With isSurrender set, row 1 becomes all zeros.
			for (int i = 0; i < 2; i++)
			{
				//Match type
				if (matchVo.match_type == "pvp")
				{
					// Match types other than "pvp" and "pnp" leave column 0 at 0.
					reward[i, 0] = Int32.Parse(matchResultData["soft_custom"]);
				}
				else if (matchVo.match_type == "pnp")
				{
					reward[i, 0] = Int32.Parse(matchResultData["soft_pnp"]);
				}


				//Response reward
				int productReward = 0;
				// The response reward is read only when both state and final snapshot are present.
				// playerStates is indexed by seat, so it needs two entries.
				if (matchVo.state != null && matchVo.final_snapshot != null)
				{
					MatchStateVO matchState = MatchStateVO.DeserializeState(matchVo.final_snapshot);
					if (matchState != null)
					{
						productReward = matchState.playerStates[i].accumulatedResponseReward;
					}
				}
				reward[i, 2] = productReward;


				//Daily boost
				bool dailyBoostApplies = false;

				if (dailyBoostApplies)
				{
					int postBoostedReward = 0;
					postBoostedReward += reward[i, 0]; //Match type
					postBoostedReward += reward[i, 1]; //Victory/Loss
					postBoostedReward += reward[i, 2]; //Response reward
					postBoostedReward = postBoostedReward * Int32.Parse(matchResultData["boost_mod"]);

					reward[i, 3] = postBoostedReward;
				}
				else
				{
					reward[i, 3] = 0;
				}

				//Sum section
				reward[i, 4] = 0;
				// Adds columns 0–3 into column 4; the bound j < 4 keeps the total out of its own
				// sum.
				for (int j = 0; j < 4; j++)
				{
					reward[i, 4] += reward[i, j];
				}


				//Handle surrender
				if(isSurrender)
				{
					// Runs after the sum, so the losing seat's whole row, total included, is
					// zeroed.
					if ((firstSeatWon == true && i == 1) || (firstSeatWon == false && i == 0))
					{
						for (int j = 0; j <= 4; j++)
						{
							reward[i, j] = 0;
						}
					}
				}
			}

			return reward;
		}


		/// <summary>
		/// Wraps the two seat totals as currency_soft dictionaries, first seat first, matching the
		/// order of match.players.
		/// </summary>
		public List<Dictionary<string, int>> GetCurrencyRewardData(MatchVO matchVo, string winnerId, bool isSurrender)
		{
			int[] rewardValues = CalculateMatchCurrencyReward(matchVo, winnerId, isSurrender);

			return new List<Dictionary<string, int>>() {
				new Dictionary<string, int>() { { "currency_soft", rewardValues[0] } },
				new Dictionary<string, int>() { { "currency_soft", rewardValues[1] } }
			};
		}

		/// <summary>
		/// Builds the local player's settings: unit data at the current upgrade level keyed by unit
		/// class, plus the saved army lines filtered by ownership.
		/// </summary>
		public PlayerMatchSettingsVO CreatePlayerMatchSettings()
		{
			PlayerMatchSettingsVO playerMatchSettings = new PlayerMatchSettingsVO();

			Dictionary<string, UnitDataId> unitClassIdToUnitDataRefs = new Dictionary<string, UnitDataId>();

			List<UnitDataId> unitIdList = entityUpgradeService.GetAllCurrentUpgradeLevelUnitData();

			foreach (UnitDataId unitDataId in unitIdList)
			{
				string unitClassId = unitData[unitDataId].unit_class;

				// Units of class "dravavik" are keyed by their own unit data id, so several of
				// them can coexist. Any other class may appear only once, because Dictionary.Add
				// throws ArgumentException on a duplicate key.
				if (unitClassId == "dravavik")
				{
					unitClassIdToUnitDataRefs.Add(unitDataId, unitDataId);
				}
				else
				{
					unitClassIdToUnitDataRefs.Add(unitData[unitDataId].unit_class, unitDataId);
				}
			}

			playerMatchSettings.unitClassIdToUnitDataRefs = unitClassIdToUnitDataRefs;
			playerMatchSettings.armyLines = armyLineSaveManager.GetOwnershipFilteredArmyLineStrings();

			return playerMatchSettings;
		}

		#region Notification Listener

		private void OnMatchNotifications(NotificationType notifType, List<string> items)
		{
			// Only TURN notifications trigger a refresh; the listed ids are fetched into
			// _activeMatches with no callbacks.
			if (notifType == NotificationType.TURN)
			{
				RetrieveMatchesWithMatchIds(items);
			}
		}

		#endregion



		/// <summary>
		/// Each match is merged as UPDATEREMOTE, so a signal is dispatched per match.
		/// </summary>
		private void UpdateMatches(List<MatchVO> matchesToUpdate, MatchCollection collection)
		{
			foreach (MatchVO vo in matchesToUpdate)
			{
				UpdateMatchVO(vo, OperationType.UPDATEREMOTE, collection);
			}
		}

		/// <summary>
		/// Merges by update_sequence. With an existing 5, an incoming 4 is ignored with a warning,
		/// an incoming 6 replaces it, and an equal 5 leaves the existing one in place silently. New
		/// ids are added. Only the given collection is touched.
		/// </summary>
		private void UpdateMatchCollection(MatchVO matchToUpdate, MatchCollection collection)
		{
			if (collection.Contains(matchToUpdate.match_id))
			{
				MatchVO match = collection[matchToUpdate.match_id];

				if (match.update_sequence > matchToUpdate.update_sequence)
				{
					Logger.Warn(string.Format("{0} New match is older than existing {1} > {2}. Ignoring update.",
						matchToUpdate.match_id, match.update_sequence, matchToUpdate.update_sequence));
				}
				else if (match.update_sequence < matchToUpdate.update_sequence)
				{
					collection.Remove(match);
					collection.Add(matchToUpdate);
				}
			}
			else
			{
				collection.Add(matchToUpdate);
			}
		}

		/// <summary>
		/// The target collection follows the sequence rule, but _matches always takes the incoming
		/// match. The signal carries the given operation type if _matches already knew the id, or
		/// ADD otherwise, and is dispatched after both collections are updated.
		/// </summary>
		private void UpdateMatchVO(MatchVO matchToUpdate, OperationType type, MatchCollection collection)
		{
			UpdateMatchCollection(matchToUpdate, collection);

			if (MatchExists(matchToUpdate.match_id))
			{
				MatchVO match = _matches[matchToUpdate.match_id];
				_matches.Remove(match);
				_matches.Add(matchToUpdate);
				matchOperationSignal.Dispatch(type, matchToUpdate);
			}
			else
			{
				_matches.Add(matchToUpdate);
				matchOperationSignal.Dispatch(OperationType.ADD, matchToUpdate);
			}

		}


		/// <summary>
		/// Only victory and surrender count; a declined match is not treated as completed here.
		/// </summary>
		public bool IsMatchCompleted(MatchVO match)
		{
			return match.state == MatchServerState.COMPLETED_VICTORY.id || match.state == MatchServerState.COMPLETED_SURRENDER.id;
		}
	}
}
