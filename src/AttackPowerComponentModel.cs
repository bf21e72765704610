/*
 * Holds an attack power value from its VO, registers it under ATTACK_POWER in the component fields
 * and adds it to the text and numeric display dictionaries the base class builds.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace RalveZa {
	public class AttackPowerComponentModel : ComponentModel {
		public AttackPowerComponentModel(AttackPowerComponentVO vo) : 
		base(vo) {
			fields.AddField(ComponentField.ATTACK_POWER, vo.attack_power);
			attack_power = vo.attack_power;
		}
        public int attack_power;

		public override Dictionary<String, String> VisualFields() {
			Dictionary<String, String> fields = base.VisualFields ();
			// Dictionary.Add throws if the key already exists.
			fields.Add(ComponentField.ATTACK_POWER.ToString(), attack_power.ToString());
			return fields;
		}

		public override Dictionary<String, int> NumericalVisualFields() {
			Dictionary<String, int> nFields = base.NumericalVisualFields();
			nFields.Add(ComponentField.ATTACK_POWER.ToString(), attack_power);
			return nFields;
		}
   
	}

}
