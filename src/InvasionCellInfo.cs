/*
 * Plain data for one invasion row, read by InvasionCellView in Init and rechecked in LateUpdate
 * whenever isDirty is set.
 */
using System.Collections.Generic;

namespace RalveZa
{
	public class InvasionCellInfo
	{
		public enum EInvasionCellMatchType
		{
			Practice,
			Skirmish
		}

		public bool isDirty;
		public long timeLock;
		public long rewardQuantity;
		public string matchId;
		public bool isLocked;
		public string title;
		public string description;
		public string visualId;
		public bool inProgress;

		public KeyValuePair<string, int> price;
		public EInvasionCellMatchType matchType;
	}
}
