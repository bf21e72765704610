/*
 * Holds a loot rate from its VO and adds it to both display dictionaries under the literal label
 * "Loot Rate".
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace RalveZa {
	public class LootComponentModel : ActionComponentModel {

		public int lootRate;

		public LootComponentModel(LootComponentVO vo) : 
		base(vo) {
			// No component field is registered, so unit field lookups do not see the rate.
			lootRate = vo.loot_rate;
		}

		public override Dictionary<String, String> VisualFields() {
			Dictionary<String, String> fields = base.VisualFields ();
			fields.Add("Loot Rate", lootRate.ToString());
			return fields;
		}

		public override Dictionary<String, int> NumericalVisualFields() {
			Dictionary<String, int> nFields = base.NumericalVisualFields();
			nFields.Add("Loot Rate", lootRate);
			return nFields;
		}

	}

}
