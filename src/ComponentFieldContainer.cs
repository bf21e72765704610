using System;
using System.Collections.Generic;
using System.Linq;

namespace RalveZa {
	/// <summary>
	/// Keys are the field instances themselves, so lookups depend on reference identity and not on
	/// the name.
	/// </summary>
	public class ComponentFieldContainer {
		/// <summary>
		/// Field stored as a key, and value as the value. 
		/// </summary>
		protected Dictionary<IComponentFieldBase, object> fields;

		public ComponentFieldContainer() {
			fields = new Dictionary<IComponentFieldBase, object> ();
		}

		/// <summary>
		/// Retrieves component field associated with the key. (Finds the key and retrieves the pair value)
		/// </summary>
		/// <returns>The field.</returns>
		/// <param name="field">Paramaterized object gets retrieved</param>
		/// <typeparam name="T">Type of object that is stored as the value in the key value pair</typeparam>
		public T GetField <T> (ComponentFieldBase<T> field) {
			if (!fields.ContainsKey (field)) {
				// A missing field is a hard error here, unlike AddField, which only logs.
				throw new System.Exception ("Could not find field : " + field.ToString () + " in component fields");
			}

			// The cast cannot fail when the value was added through the typed AddField.
			return (T)fields [field];
		}
		/// <summary>
		/// Creates the key value pair based on the same of the key.
		/// </summary>
		/// <param name="field">Paramaterized object becomes the key.</param>
		/// <param name="value">Paramaterized object becomes the value</param>
		/// <typeparam name="T">Type of object that is stored as the value in the key value pair</typeparam>
		public void AddField<T> (ComponentFieldBase<T> field, T value) {
			// Duplicates keep the first value and only log an error.
			if (fields.ContainsKey (field)) {
				Logger.Error ("Already have field : " + field.ToString () + " in component : " + value.ToString ());
				return;
			}
			fields.Add (field, value);
		}

		public bool ContainsKey(IComponentFieldBase field) {
			return this.fields.ContainsKey (field);
		}

		public List<IComponentFieldBase> GetAllFields() {
			var listOfFields = new List<IComponentFieldBase> ();
			foreach (var entry in fields) {
				listOfFields.Add (entry.Key);
			}
			return listOfFields;
		}

		public override string ToString () {
			// The joined text is used as a format string, so a brace in any field value makes
			// string.Format throw.
			return string.Format (string.Join (", ", fields.Select(kv => string.Format("{0}={1}", kv.Key, kv.Value)).ToArray()));
		}


	}
}
