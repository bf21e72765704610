/*
 * Base for board pieces: it holds identity, owner and current tile. A piece with no owner reports
 * the neutral team.
 */
using System;

namespace RalveZa
{
	public abstract class GamePieceModel : IModel
	{
		public const int NEUTRAL_OWNER = -1;

		public int uid { get; set; }
		public string id { get; set; }

		public PlayerStateModel owner { get; set; }
		public TileModel currentTile { get; set; }

		public abstract String name { get; }

		public PlayerTeam team { get { return owner == null ? PlayerTeam.Neutral : owner.team; } }
	}
}
