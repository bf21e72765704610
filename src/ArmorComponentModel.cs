/*
 * Holds one armor value from its VO and registers it as an ARMOR component field, so
 * ComponentedUnitModel adds it into the unit's armor total; both display dictionaries from the
 * base class get an armor entry.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace RalveZa {
	public class ArmorComponentModel : ComponentModel {
		public int armor;

		public ArmorComponentModel(ArmorComponentVO vo) : 
		base(vo) {
			armor = vo.armor;
			fields.AddField(ComponentField.ARMOR, vo.armor);
		}

		public override Dictionary<String, String> VisualFields() {
			Dictionary<String, String> fields = base.VisualFields ();
			fields.Add(ComponentField.ARMOR.ToString(), armor.ToString());
			return fields;
		}

		public override Dictionary<String, int> NumericalVisualFields() {
			Dictionary<String, int> nFields = base.NumericalVisualFields();
			nFields.Add(ComponentField.ARMOR.ToString(), armor);
			return nFields;
		}
	}

}
