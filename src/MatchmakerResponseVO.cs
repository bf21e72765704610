/*
 * Reply to entermatchmaker: the queue joined and a transaction id.
 */
using Newtonsoft.Json;

namespace RalveZa {
	public class MatchmakerResponseVO : NetworkResponseVO  {
		public string match_queue;
		public string matchmaker_txn_id;
	}
}
