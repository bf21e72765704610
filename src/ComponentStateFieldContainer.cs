using System;
using System.Collections.Generic;

namespace RalveZa {
	/// <summary>
	/// Holds per-instance values that are saved and restored, kept apart from the component's data
	/// fields.
	/// </summary>
	public class ComponentStateFieldContainer {
		/// <summary>
		/// Field stored as a key, and value as the value. 
		/// </summary>
		protected Dictionary<IComponentStateFieldBase, object> fields;

		public ComponentStateFieldContainer() {
			this.fields = new Dictionary<IComponentStateFieldBase, object> ();
		}

		/// <summary>
		/// Retrieves component field associated with the key. (Finds the key and retrieves the pair value)
		/// </summary>
		/// <returns>The field.</returns>
		/// <param name="field">Paramaterized object gets retrieved</param>
		/// <typeparam name="T">Type of object that is stored as the value in the key value pair</typeparam>
		public T GetField<T> (ComponentStateFieldBase<T> field) {
			if (!this.fields.ContainsKey (field)) {
				throw new System.Exception ("Could not find field : " + field.ToString () + " in state component fields");
			}

			return (T) this.fields [field];
		}

		/// <summary>
		/// Get a state field given a field that is of type IComponentStateFieldBase. This is a non-unique field, just like the fields normal
		/// components values are, only state fields can be fetched through a component, regular field values are stored in
		/// ComponentFieldContainer instead.
		/// </summary>
		/// <param name="field">An untyped component state field.</param>
		public object GetField(IComponentStateFieldBase field) {
			if (!this.fields.ContainsKey (field)) {
				throw new System.Exception ("Could not find field : " + field.ToString () + " in state component fields");
			}

			return fields[field];
		}

		public void SetFieldValue<T> (ComponentStateFieldBase<T> field, T value) {
			// The indexer adds or overwrites, so setting a value never fails on a missing key.
			this.fields [field] = value;
		}

		public void SetFieldValue (IComponentStateFieldBase field, object value) {
			// The untyped setter does no type check, so a wrongly typed value fails only later,
			// when it is cast on read or on save.
			this.fields [field] = value;
		}

		public void AddField(IComponentStateFieldBase field) {
			System.Type t = field.GetDataType();
			// Starts at the type's default value, for example 0 for long; Add throws if the field
			// is already present.
			fields.Add (field, Activator.CreateInstance (t));
		}

		public bool ContainsKey<T> (ComponentStateFieldBase<T> field) {
			return this.fields.ContainsKey (field);
		}

		public List<IComponentStateFieldBase> GetAllFields() {
			var listOfFields = new List<IComponentStateFieldBase> ();
			foreach (var entry in this.fields) {
				listOfFields.Add (entry.Key);
			}
			return listOfFields;
		}

		public List<ComponentState> GetComponentStateVOs(string componentIdentifier) {
			var stateDataList = new List<ComponentState> ();

			foreach (var entry in this.fields) {
				// Each field serializes itself so that its value is cast to the right type.
				var stateData = entry.Key.SerializeSelf (entry.Value, componentIdentifier);
				stateDataList.Add (stateData);
			}

			return stateDataList;
		}


	}
}
