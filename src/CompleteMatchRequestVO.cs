/*
 * Reports a finished match to the server with its id, final state, winner and a list of reward
 * currency maps, and expects a match reply. A session token is always required.
 */
using System.Collections.Generic;

namespace RalveZa
{
	/// <summary>
	/// Complete match request VO.
	/// </summary>
	public class CompleteMatchRequestVO : NetworkRequestVO<MatchResponseVO>
	{
		/// <summary>
		/// The match_id of the request.
		/// </summary>
		public string match_id;

		public long update_sequence;

		public string state;

		public string winner_id;
        public List<Dictionary<string, int>> reward_currencies;

        /// <summary>
        /// The match id, the state's id string and the winner id are escaped. The reward list is
        /// stored as the same reference the caller passed.
        /// </summary>
        public CompleteMatchRequestVO(string matchId, MatchServerState state, string winnerId, bool isSurrender, List<Dictionary<string, int>> rewardCurrencies)
		{
			this.match_id = Escape(matchId);
			this.state = Escape(state.id);
			this.winner_id = Escape(winnerId);
            this.reward_currencies = rewardCurrencies;
		}

		#region implemented abstract members of NetworkRequestVO

		public override int version {
			get { return 1; }
		}

		public override string method {
			get { return "completematch"; }
		}

		public override RequiresSessionToken requiresSessionToken
		{
			get { return RequiresSessionToken.Always; }
		}
		#endregion
	}
}
