/*
 * Builds a match's runtime model from its server record and map record. It looks up the server
 * state and match type by id, wraps each player record in a PlayerModel, and creates an empty
 * command container and a state model. Match settings are parsed from a JSON string only when one
 * is present.
 */
using Newtonsoft.Json;

namespace RalveZa {
	/// <summary>
	/// A serializable model for match meta data
	/// </summary>
	public class MatchModel {
		public MatchVO vo { get; set; }
		public string winnerId {get; set; }
		public bool isSurrender { get; set; }


		#region Derived Properties
		
		public string id { get; private set; }
		
		public MatchServerState serverState { get; private set; }
		
		public MatchType type { get; private set; }

		public MapModel map { get; private set; }
		
		public PlayerCollection players { get; private set; }

		public IPlayerCommandContainer turnActions { get; private set; }

		public MatchStateModel state { get; private set; }

		public MatchSettingsModel settings { get; private set; }

		#endregion

		public MatchModel(MatchVO matchVO, MapVO mapVO) {
			vo = matchVO;
			this.id = matchVO.match_id;
			// GetById returns null for an id that is not registered, so serverState and type can
			// both be null.
			this.serverState = MatchServerState.GetById(matchVO.state);
			this.type = MatchType.GetById(matchVO.match_type);
			this.map = new MapModel(mapVO);
			
			this.players = new PlayerCollection();
			foreach(PlayerVO playerVO in matchVO.players) {
				PlayerModel playerModel = new PlayerModel(playerVO);
				this.players.Add(playerModel);
			}
			
			this.turnActions = new ListPlayerCommandContainer();
			
			// The state model receives this object before winnerId, isSurrender and settings are
			// assigned.
			this.state = new MatchStateModel(this);

			winnerId = matchVO.winner_id;
			isSurrender = matchVO.is_surrender;

			// With null or empty match_settings, settings stays null.
			if (!string.IsNullOrEmpty(matchVO.match_settings))
			{
				settings = new MatchSettingsModel(JsonConvert.DeserializeObject<MatchSettingsVO>(matchVO.match_settings));
			}
		}
	}
}
