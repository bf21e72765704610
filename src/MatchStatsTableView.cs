/*
 * Fills a two-column stats table for a match, once per instance. PopulateTable reads seven stats
 * for players 0 and 1, adds a row per stat from the tableEntry prefab and has the UITable lay them
 * out.
 */
using UnityEngine;
using System.Collections.Generic;

using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class MatchStatsTableView : View
	{
		public GameObject tableEntry;
		public UILabel player1Name;
		public UILabel player2Name;
		bool tablePopulated;

		protected void OnEnable()
		{
			
		}

		/// <summary>
		/// Needs at least two player states. Later calls return at once, so the same instance keeps
		/// its first rows.
		/// </summary>
		public void PopulateTable(MatchModel match)
		{
			if (tablePopulated) {
				return;
			}

			// Both maps use the same keys, which also serve as localization keys for the row
			// names, so p2Values[key] always exists.
			var p1Values = new Dictionary<string, string>();
			var p2Values = new Dictionary<string, string>();

			p1Values ["TOTAL DAMAGE DEALT"] = match.state.playerStates [0].stats.totalDamage.ToString ();
			p1Values ["HIGHEST DAMAGE DEALT"] = match.state.playerStates [0].stats.highestDamageDealt.ToString ();
			p1Values ["UNITS CONSTRUCTED"] = match.state.playerStates [0].stats.unitsConstructed.ToString ();
			p1Values ["FUNDS SPENT"] = match.state.playerStates [0].stats.fundsSpent.ToString ();
			p1Values ["FUNDS LOOTED"] = match.state.playerStates [0].stats.fundsLooted.ToString ();
			p1Values ["BUILDINGS OWNED"] = match.state.playerStates [0].stats.buildingsOwned.ToString ();
			p1Values ["BUILDINGS CAPTURED"] = match.state.playerStates [0].stats.buildingsCaptured.ToString ();

			p2Values ["TOTAL DAMAGE DEALT"] = match.state.playerStates [1].stats.totalDamage.ToString ();
			p2Values ["HIGHEST DAMAGE DEALT"] = match.state.playerStates [1].stats.highestDamageDealt.ToString ();
			p2Values ["UNITS CONSTRUCTED"] = match.state.playerStates [1].stats.unitsConstructed.ToString ();
			p2Values ["FUNDS SPENT"] = match.state.playerStates [1].stats.fundsSpent.ToString ();
			p2Values ["FUNDS LOOTED"] = match.state.playerStates [1].stats.fundsLooted.ToString ();
			p2Values ["BUILDINGS OWNED"] = match.state.playerStates [1].stats.buildingsOwned.ToString ();
			p2Values ["BUILDINGS CAPTURED"] = match.state.playerStates [1].stats.buildingsCaptured.ToString ();
		
			foreach (var key in p1Values.Keys) {
				// Each row is parented under this object and rows follow the enumeration order of
				// p1Values keys.
				var newTableEntry = NGUITools.AddChild (this.gameObject, tableEntry);
				var newTableEntryView = newTableEntry.GetComponent<MatchStatsTableEntryView>();
				newTableEntryView.statName.GetComponent<LocalizedLabel>().SetLabel(key);
				newTableEntryView.p1Value.GetComponent<LocalizedLabel>().SetLabel(p1Values[key]);
				newTableEntryView.p2Value.GetComponent<LocalizedLabel>().SetLabel(p2Values[key]);

			}

			// Repositions once after all rows exist.
			var table = GetComponent<UITable>();
			table.Reposition();

			tablePopulated = true;
		}

	}
}
