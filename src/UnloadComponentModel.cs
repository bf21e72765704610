/*
 * Lets a unit carry others: loaded units live in the associated unit's loadedUnits list, which
 * this component fills and empties, so associatedUnit must be set, as GenerateUnitModel does,
 * before these calls. Capacity and allowed load types come from the VO.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace RalveZa {

	public class UnloadComponentModel : ActionComponentModel {

		public int transportMax { get; private set; }
		public List<string> validLoadTypes { get; private set; }
		public List<int> range { get; private set; }

		public UnloadComponentModel(UnloadComponentVO vo) : 
		base(vo) {
			fields.AddField(ComponentField.TRANSPORT_MAX, vo.transport_max);
			transportMax = vo.transport_max;
			validLoadTypes = vo.valid_load_types;
			range = new List<int> (vo.range);
		}

		/// <summary>
		/// Adds without checking type or capacity; CanLoadUnit is that check.
		/// </summary>
		public void LoadUnit (UnitModel unit) {
			associatedUnit.loadedUnits.Add (unit);
		}

		/// <summary>
		/// Returns the loaded unit with this uid after removing it, or null when none matches.
		/// </summary>
		public UnitModel UnloadUnit (int unitId) {
			UnitModel unit = null;
			for (int i = 0; i < associatedUnit.loadedUnits.Count; i++) {
				if (associatedUnit.loadedUnits [i].uid == unitId) {
					unit = associatedUnit.loadedUnits [i];
					associatedUnit.loadedUnits.Remove (unit);
				}
			}
			return unit;
		}

		public bool CanLoadUnit (LoadComponentModel loadComponent) {
			// Example: transportMax 2 with one unit loaded allows another if its load type is
			// listed; with two loaded it returns false.
			return validLoadTypes.Contains(loadComponent.loadType) && 
				associatedUnit.loadedUnits.Count < transportMax;
		}

		public override Dictionary<String, String> VisualFields() {
			Dictionary<String, String> fields = base.VisualFields ();
			fields.Add("Max Transport", transportMax.ToString());
			return fields;
		}

		public override Dictionary<String, int> NumericalVisualFields() {
			Dictionary<String, int> nFields = base.NumericalVisualFields();
			nFields.Add("Max Transport", transportMax);
			return nFields;
		}

		public override Dictionary<String, String> VisualDescriptors() {
			Dictionary<String, String> customDescriptors = base.VisualDescriptors ();
			// Only the first valid load type is shown, localized.
			customDescriptors.Add("Transport Group", global::Localization.Get(validLoadTypes[0]));
			return customDescriptors;
		}

	}

}
