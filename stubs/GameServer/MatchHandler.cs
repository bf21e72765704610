// A plain stand-in of the game's server: the match methods (getmatch, creatematch, updatematch,
// completematch, deletematch, entermatchmaker).
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace RalveZa.StandIn
{
	/// <summary>
	/// Matches of the store, each with its players; a player's deletematch archives the match for
	/// that player. update_sequence goes up by one with every change.
	/// </summary>
	public class MatchHandler
	{
		public const string MATCHMAKER_TAG = "matchmaker";
		public const string CMD_PURCHASE_UNLOCK = "purchase-unlock";
		public const string TIME_LOCK_META_KEY = "time_lock";

		private readonly ServerStore store;

		public MatchHandler(ServerStore store)
		{
			this.store = store;
		}

		/// <summary>
		/// match_id holds match ids or one of "all", "all-active", "all-archived".
		/// </summary>
		public NetworkResponseVO GetMatch(ServerRequest request, ServerPlayer player)
		{
			List<string> ids = request.Strings("match_id");
			IEnumerable<MatchVO> own = store.matches.Values.Where(match => Seat(match, player) != null);
			MatchResponseVO response = new MatchResponseVO();
			if (ids.Contains(MatchId.ALL.id))
			{
				response.matches = own.ToList();
			}
			else if (ids.Contains(MatchId.ALL_ACTIVE.id))
			{
				response.matches = own.Where(match => !Seat(match, player).archived).ToList();
			}
			else if (ids.Contains(MatchId.ALL_ARCHIVED.id))
			{
				response.matches = own.Where(match => Seat(match, player).archived).ToList();
			}
			else
			{
				response.matches = own.Where(match => ids.Contains(match.match_id)).ToList();
				if (response.matches.Count == 0)
				{
					return ServerRequest.Fail(new MatchResponseVO(), "match_not_found", "No match " + string.Join(",", ids));
				}
			}
			response.currency_balance = store.CurrencyBalance(player);
			return response;
		}

		/// <summary>
		/// The opponent is "CPU", "Player 2" (pass and play) or, for pvp, another player's id. The
		/// creator plays first.
		/// </summary>
		public NetworkResponseVO CreateMatch(ServerRequest request, ServerPlayer player)
		{
			string matchType = request.String("match_type");
			string opponentId = request.String("opponent_id");
			if (string.IsNullOrEmpty(matchType) || string.IsNullOrEmpty(opponentId))
			{
				return ServerRequest.Fail(new MatchResponseVO(), "invalid_match", "match_type and opponent_id are required");
			}

			PlayerVO opponent;
			if (matchType == MatchType.PVP.id)
			{
				ServerPlayer other = store.PlayerById(opponentId);
				if (other == null || other == player)
				{
					return ServerRequest.Fail(new MatchResponseVO(), "opponent_not_found", "No player " + opponentId);
				}
				opponent = PlayerOf(other);
			}
			else
			{
				opponent = new PlayerVO();
				opponent.id = opponentId;
				opponent.name = opponentId;
				opponent.state = MatchServerState.INPROGRESS.id;
			}

			MatchVO match = NewMatch(matchType, request.String("map_id"), player, opponent);
			match.match_settings = request.String("match_settings");
			match.match_template_id = request.String("match_template_id");
			foreach (KeyValuePair<string, string> pair in request.Dictionary("metadata"))
			{
				match.metadata[pair.Key] = pair.Value;
			}

			MatchResponseVO response = new MatchResponseVO();
			response.matches = new List<MatchVO>() { match };
			response.currency_balance = store.CurrencyBalance(player);
			return response;
		}

		/// <summary>
		/// A turn (snapshots, actions, next player, settings, metadata) or, with the
		/// "purchase-unlock" command, a paid removal of the match's time lock.
		/// </summary>
		public NetworkResponseVO UpdateMatch(ServerRequest request, ServerPlayer player)
		{
			MatchVO match;
			MatchResponseVO failure = Find(request, player, out match);
			if (failure != null)
			{
				return failure;
			}

			if (request.Strings("cmds").Contains(CMD_PURCHASE_UNLOCK))
			{
				string unpaid = store.Pay(player, ServerStore.Amounts(request.Dictionary("payment")));
				if (unpaid != null)
				{
					return ServerRequest.Fail(new MatchResponseVO(), unpaid, "Unlock not paid");
				}
				match.metadata.Remove(TIME_LOCK_META_KEY);
			}
			else
			{
				if (request.data["previous_snapshot"] != null)
				{
					match.previous_snapshot = request.String("previous_snapshot");
				}
				if (request.data["turn_actions"] != null)
				{
					match.turn_actions = request.String("turn_actions");
				}
				if (request.data["final_snapshot"] != null)
				{
					match.final_snapshot = request.String("final_snapshot");
				}
				if (request.data["match_settings"] != null)
				{
					match.match_settings = request.String("match_settings");
				}
				// A turn is counted when it passes to another player: the creation's metadata update and the
				// first turn's settings name the player whose turn it already is (IsUsersFirstTurn wants 0 then).
				if (!string.IsNullOrEmpty(request.String("next_player_id")) && request.String("next_player_id") != match.current_turn_id)
				{
					match.current_turn_id = request.String("next_player_id");
					match.turns++;
					// The invited player's first turn accepts a pvp match.
					PlayerVO seat = Seat(match, player);
					if (seat.state == PlayerServerState.NORESPONSE.id)
					{
						seat.state = PlayerServerState.ACCEPTED.id;
						match.state = MatchServerState.INPROGRESS.id;
					}
				}
			}
			foreach (KeyValuePair<string, string> pair in request.Dictionary("add_metadata"))
			{
				match.metadata[pair.Key] = pair.Value;
			}
			foreach (string key in request.Dictionary("remove_metadata").Keys)
			{
				match.metadata.Remove(key);
			}
			Touch(match);
			Notify(match, player, ItemType.MATCH_UPDATED);

			MatchResponseVO response = new MatchResponseVO();
			response.matches = new List<MatchVO>() { match };
			response.currency_balance = store.CurrencyBalance(player);
			return response;
		}

		/// <summary>
		/// Ends the match with its state and winner; entry i of reward_currencies goes to the match's
		/// seat i (as MatchService.GetCurrencyRewardData lists them), the caller's entry answered in
		/// its inventory items. A match already completed is not paid again.
		/// </summary>
		public NetworkResponseVO CompleteMatch(ServerRequest request, ServerPlayer player)
		{
			MatchVO match;
			MatchResponseVO failure = Find(request, player, out match);
			if (failure != null)
			{
				return failure;
			}
			string state = request.String("state");
			if (MatchServerState.GetById(state) == null || !state.StartsWith("completed"))
			{
				return ServerRequest.Fail(new MatchResponseVO(), "invalid_state", "Not a completed state: " + state);
			}

			bool paid = match.state != null && match.state.StartsWith("completed");
			match.state = state;
			match.winner_id = request.String("winner_id");
			match.is_surrender = state == MatchServerState.COMPLETED_SURRENDER.id;
			match.current_turn_id = null;
			match.final_snapshot = match.final_snapshot ?? match.previous_snapshot;
			foreach (PlayerVO seat in match.players)
			{
				seat.state = state;
			}

			MatchResponseVO response = new MatchResponseVO();
			response.inventory_items = new List<ItemVO>();
			List<Dictionary<string, int>> rewards = request.Object<List<Dictionary<string, int>>>("reward_currencies") ?? new List<Dictionary<string, int>>();
			for (int i = 0; !paid && i < rewards.Count && i < match.players.Count; i++)
			{
				ServerPlayer seat = store.PlayerById(match.players[i].id);
				foreach (KeyValuePair<string, int> pair in rewards[i] ?? new Dictionary<string, int>())
				{
					if (seat != null && ServerStore.CurrencyOf(pair.Key) == pair.Key && pair.Value > 0)
					{
						ItemVO granted = store.Grant(seat, pair.Key, pair.Value);
						if (seat == player)
						{
							response.inventory_items.Add(granted);
						}
					}
				}
			}
			Touch(match);
			Notify(match, player, ItemType.MATCH_COMPLETED);

			response.matches = new List<MatchVO>() { match };
			response.updated_inventory_items = new List<ItemVO>();
			response.currency_balance = store.CurrencyBalance(player);
			return response;
		}

		/// <summary>
		/// Archives the match for this player; it leaves the store once every player has.
		/// </summary>
		public NetworkResponseVO DeleteMatch(ServerRequest request, ServerPlayer player)
		{
			MatchVO match;
			MatchResponseVO failure = Find(request, player, out match);
			if (failure != null)
			{
				return failure;
			}
			Seat(match, player).archived = true;
			if (match.players.All(seat => seat.archived || store.PlayerById(seat.id) == null))
			{
				store.matches.Remove(match.match_id);
			}
			Touch(match);

			MatchResponseVO response = new MatchResponseVO();
			response.matches = new List<MatchVO>() { match };
			return response;
		}

		/// <summary>
		/// The first player in a queue waits: its answer comes when the next one makes a pvp match with
		/// it (the client takes the answer as a found match). Each then has a "matchmaker" item whose id
		/// is its matchmaker_txn_id and whose data is the match id. Runs under the store's lock.
		/// </summary>
		public NetworkResponseVO EnterMatchmaker(ServerRequest request, ServerPlayer player)
		{
			string queue = request.String("match_queue") ?? string.Empty;
			MatchmakerResponseVO response = new MatchmakerResponseVO();
			response.match_queue = queue;

			ServerPlayer waiting;
			if (store.matchmakerQueues.TryGetValue(queue, out waiting) && waiting != player)
			{
				store.matchmakerQueues.Remove(queue);
				MatchVO match = NewMatch(MatchType.PVP.id, queue, waiting, PlayerOf(player));
				foreach (KeyValuePair<string, string> pair in request.Dictionary("metadata"))
				{
					match.metadata[pair.Key] = pair.Value;
				}
				store.CreateItem(waiting, MATCHMAKER_TAG, new List<string>() { MATCHMAKER_TAG }, 1, match.match_id);
				response.matchmaker_txn_id = store.CreateItem(player, MATCHMAKER_TAG, new List<string>() { MATCHMAKER_TAG }, 1, match.match_id).item_id;
				Monitor.PulseAll(store);
			}
			else
			{
				store.matchmakerQueues[queue] = player;
				while (store.matchmakerQueues.TryGetValue(queue, out waiting) && waiting == player)
				{
					Monitor.Wait(store);
				}
				response.matchmaker_txn_id = player.items.Last(item => item.template_id == MATCHMAKER_TAG).item_id;
			}
			return response;
		}

		#region Private
		private MatchVO NewMatch(string matchType, string mapId, ServerPlayer creator, PlayerVO opponent)
		{
			MatchVO match = new MatchVO();
			match.match_id = ServerStore.NewId();
			match.match_type = matchType;
			match.map_id = mapId;
			match.state = MatchServerState.INPROGRESS.id;
			match.players = new List<PlayerVO>() { PlayerOf(creator), opponent };
			match.current_turn_id = creator.id;
			// A pvp match waits for the invited player (MatchCellView: creator, noresponse; the client loads
			// an initiating match only on its own turn).
			if (matchType == MatchType.PVP.id)
			{
				match.state = MatchServerState.INITIATING.id;
				match.players[0].state = PlayerServerState.CREATOR.id;
				match.players[1].state = PlayerServerState.NORESPONSE.id;
			}
			match.metadata = new Dictionary<string, string>();
			match.date_updated = ServerStore.Now();
			store.matches[match.match_id] = match;
			return match;
		}

		private static PlayerVO PlayerOf(ServerPlayer player)
		{
			PlayerVO seat = new PlayerVO();
			seat.id = player.id;
			seat.name = player.name;
			seat.photo_url = player.photoUrl;
			seat.level = (int)player.level;
			seat.state = MatchServerState.INPROGRESS.id;
			return seat;
		}

		/// <summary>
		/// The other players of the match get a notification item (tags notification and the kind, data the
		/// match id, quantity its update_sequence), which their client's poll reads.
		/// </summary>
		private void Notify(MatchVO match, ServerPlayer player, ItemType kind)
		{
			foreach (PlayerVO seat in match.players.Where(seat => seat.id != player.id))
			{
				ServerPlayer other = store.PlayerById(seat.id);
				if (other != null)
				{
					store.CreateItem(other, ItemType.NOTIFICATION.id, new List<string>() { ItemType.NOTIFICATION.id, kind.id }, match.update_sequence, match.match_id);
				}
			}
		}

		private static PlayerVO Seat(MatchVO match, ServerPlayer player)
		{
			return match.players.FirstOrDefault(seat => seat.id == player.id);
		}

		private static void Touch(MatchVO match)
		{
			match.update_sequence++;
			match.date_updated = ServerStore.Now();
		}

		/// <summary>
		/// The match of the request's match_id that this player sits in, else the failure to answer.
		/// An update_sequence older than the match's is refused.
		/// </summary>
		private MatchResponseVO Find(ServerRequest request, ServerPlayer player, out MatchVO match)
		{
			string matchId = request.String("match_id");
			if (matchId == null || !store.matches.TryGetValue(matchId, out match) || Seat(match, player) == null)
			{
				match = null;
				return ServerRequest.Fail(new MatchResponseVO(), "match_not_found", "No match " + matchId);
			}
			long sequence = request.Long("update_sequence");
			if (sequence > 0 && sequence < match.update_sequence)
			{
				return ServerRequest.Fail(new MatchResponseVO(), "stale_update_sequence", "Match " + matchId + " is at " + match.update_sequence);
			}
			return null;
		}
		#endregion
	}
}
