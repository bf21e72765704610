namespace RalveZa
{
	/// <summary>
	/// Data behind one battle cell. Only BattleCellDefault rows stand for a match; the other cell
	/// types leave the match fields empty.
	/// </summary>
	public class BattleCellInfo
	{
		public BattleCellType cellType;
		public string matchId;
		public PlayerVO opponent;
		public string yourPoints;
		public string opponentPoints;
		public string turnsLeftString;
		/// <summary>
		/// Time of the match's last update, in milliseconds since the epoch.
		/// </summary>
		public long dateUpdated;
		/// <summary>
		/// Time until a nudge is allowed; zero or less means the nudge can be sent.
		/// </summary>
		public long nudgeTimeLeft;
		public bool isCompleted;

		public BattleCellInfo(BattleCellType cellType)
		{
			this.cellType = cellType;
		}
	}
}
