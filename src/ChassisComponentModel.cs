/*
 * Keeps a chassis's type, health, armor and maximum value both as public fields and as component
 * fields, which ComponentedUnitModel reads when it builds the unit.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace RalveZa {
	public class ChassisComponentModel : ComponentModel {
		public string chassis_type;
		public int health;
		public int armor;
		public int value_max;

		public ChassisComponentModel(ChassisComponentVO vo) : 
		base(vo) {
			fields.AddField(ComponentField.CHASSIS_TYPE, vo.chassis_type);
			// Health and armor are summed across components: chassis armor 2 plus an armor
			// component of 3 gives unit armor 5.
			fields.AddField(ComponentField.HEALTH, vo.health);
			fields.AddField(ComponentField.ARMOR, vo.armor);
			fields.AddField(ComponentField.VALUE_MAX, vo.value_max);
			chassis_type = vo.chassis_type;
			health = vo.health;
			armor = vo.armor;
			value_max = vo.value_max;
		}

		public override Dictionary<String, String> VisualFields() {
			Dictionary<String, String> fields = base.VisualFields ();
			// Health and value_max are not shown.
			fields.Add(ComponentField.CHASSIS_TYPE.ToString(), chassis_type);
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
