// A plain stand-in of the game's server: the player's practice match, which the battles menu's invasion menu lists
// (a PVE match whose metadata has practice_mode, MatchService.PracticeMatches); the game's client creates none.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace RalveZa.StandIn
{
	/// <summary>
	/// A player with no practice match open (one not completed and not archived by the player) gets one when its
	/// matches are asked for: a PVE match against the CPU of the design data's first mission, with that mission as its
	/// template and its settings left empty, as the client takes a match its server made (CurrentMatchService fills in
	/// the mission's). A PVE match of that mission that the client creates while none is open (the results' rematch,
	/// RematchMatchCommand's CreateDailyInvasionMatch) is the next practice match.
	/// </summary>
	public class PracticeHandler
	{
		/// <summary>The opponent that the client names in a PVE match it creates (CreateMatchRequestVO).</summary>
		public const string PRACTICE_OPPONENT_ID = "CPU";

		private readonly ServerStore store;
		private readonly DesignData designData;

		public PracticeHandler(ServerStore store, DesignData designData)
		{
			this.store = store;
			this.designData = designData;
		}

		/// <summary>
		/// getmatch: with "all" or "all-active", the practice match is made first when none is open.
		/// </summary>
		public NetworkResponseVO GetMatch(ServerRequest request, ServerPlayer player)
		{
			List<string> ids = request.Strings("match_id");
			MissionVO mission = Mission();
			if (mission != null && (ids.Contains(MatchId.ALL.id) || ids.Contains(MatchId.ALL_ACTIVE.id)) && !HasOpen(player))
			{
				ServerRequest create = new ServerRequest();
				create.data = new JObject();
				create.data["match_type"] = MatchType.PVE.id;
				create.data["opponent_id"] = PRACTICE_OPPONENT_ID;
				create.data["map_id"] = mission.map_id;
				create.data["match_template_id"] = mission.id;
				create.data["metadata"] = new JObject() { { MatchService.PRACTICE_MODE_META_KEY, "1" } };
				new MatchHandler(store).CreateMatch(create, player);
			}
			return new MatchHandler(store).GetMatch(request, player);
		}

		/// <summary>
		/// creatematch: a PVE match of the practice mission made while none is open is the practice match.
		/// </summary>
		public NetworkResponseVO CreateMatch(ServerRequest request, ServerPlayer player)
		{
			MissionVO mission = Mission();
			bool practice = mission != null && request.String("match_type") == MatchType.PVE.id && request.String("match_template_id") == mission.id && !HasOpen(player);
			MatchResponseVO response = (MatchResponseVO)new MatchHandler(store).CreateMatch(request, player);
			if (practice && response.matches != null)
			{
				response.matches[0].metadata[MatchService.PRACTICE_MODE_META_KEY] = "1";
			}
			return response;
		}

		#region Private
		private MissionVO Mission()
		{
			List<MissionVO> missions = designData.Load<List<MissionVO>>("mission");
			return missions == null ? null : missions.FirstOrDefault();
		}

		private bool HasOpen(ServerPlayer player)
		{
			return store.matches.Values.Any(match => match.metadata.ContainsKey(MatchService.PRACTICE_MODE_META_KEY)
				&& (match.state == null || !match.state.StartsWith("completed"))
				&& match.players.Any(seat => seat.id == player.id && !seat.archived));
		}
		#endregion
	}
}
