/*
 * Holds the labels of one stats row: the stat name and the two players' values.
 */
using UnityEngine;

namespace RalveZa
{
	public class MatchStatsTableEntryView : strange.extensions.mediation.impl.View
	{
		public UILabel statName;
		public UILabel p1Value;
		public UILabel p2Value;
	}
}
