// A plain stand-in of the game's server: one player of its store.
using System.Collections.Generic;

namespace RalveZa.StandIn
{
	/// <summary>
	/// A player: the identities it logs in with, its session, its experience, its currency balances
	/// and its inventory items.
	/// </summary>
	public class ServerPlayer
	{
		public string id;
		public string name;
		public string photoUrl;
		public string sessionToken;
		public long xp;
		public long level;

		/// <summary>
		/// "provider:access token" keys this player logs in with.
		/// </summary>
		public List<string> identities = new List<string>();

		/// <summary>
		/// Currency id (currency_soft, currency_hard) to amount held.
		/// </summary>
		public Dictionary<string, long> balances = new Dictionary<string, long>();

		public List<ItemVO> items = new List<ItemVO>();

		/// <summary>
		/// Device platform to push token.
		/// </summary>
		public Dictionary<string, string> devices = new Dictionary<string, string>();

		/// <summary>
		/// The matches of the pushes sent to this player's devices, oldest first.
		/// </summary>
		public List<string> pushedMatchIds = new List<string>();

		public HashSet<string> friendIds = new HashSet<string>();

		public long Balance(string currency)
		{
			long held;
			return balances.TryGetValue(currency, out held) ? held : 0;
		}
	}
}
