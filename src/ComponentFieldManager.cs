using System;

namespace RalveZa {
	/// <summary>
	/// Validates if a string inputted is actually a valid component field
	/// </summary>
	public static class ComponentFieldManager {
		/// <summary>
		/// Filled only by ComponentFieldBase constructors; both are null until the first field is
		/// constructed.
		/// </summary>
		public static System.Collections.Generic.HashSet<string> validFields;
		public static System.Collections.Generic.Dictionary<string, IComponentFieldBase> stringsToFields;

		/// <summary>
		/// Checks if field is a valid field or not.
		/// </summary>
		/// <param name="fieldToCheck">inputed field</param>
		public static bool ValidateFieldTypeExists(string fieldToCheck) {
			// Throws if no field has been constructed yet, because the set is still null.
			return validFields.Contains (fieldToCheck);

		}

		public static IComponentFieldBase StringToField(string field) {
			if (stringsToFields.ContainsKey (field)) {
				return stringsToFields [field];
			} else {
				return null;
			}
		}
	}
}
