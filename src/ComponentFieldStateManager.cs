using System;
using System.Collections.Generic;

namespace RalveZa {
	/// <summary>
	/// Validates if a string inputted is actually a valid component state field
	/// </summary>
	public static class ComponentFieldStateManager {
		/// <summary>
		/// Null until the first state field is constructed; lookups before that throw.
		/// </summary>
		public static System.Collections.Generic.HashSet<string> validFields;
		public static System.Collections.Generic.Dictionary<string, IComponentStateFieldBase> stringsToFields;


		/// <summary>
		/// Checks if field is a valid field or not.
		/// </summary>
		/// <param name="fieldToCheck">inputed field</param>
		public static bool ValidateFieldTypeExists(string fieldToCheck) {
			return validFields.Contains (fieldToCheck);

		}

		public static IComponentStateFieldBase StringToField(string field) {
			// Returns null for unknown names instead of throwing.
			if (stringsToFields.ContainsKey (field)) {
				return stringsToFields [field];
			} else {
				return null;
			}
		}
	}
}
