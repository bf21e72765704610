
namespace RalveZa {
	/// <summary>
	/// Typed field key; T fixes the value type that containers store and cast back to.
	/// </summary>
	public class ComponentFieldBase<T> : IComponentFieldBase {
		private IComponentStateFieldBase[] associatedStateFields;

		/// <summary>
		/// Creates a new component field type and adds it to a list for validation purposes before adding or before using.
		/// </summary>
		/// <param name="s">Name of the field</param>
		/// <param name="stateFields">Optional array of state fields that will be automatically created if this field is used</param>
		public ComponentFieldBase(string s, IComponentStateFieldBase[] stateFields = null) {
			// Static fields can be constructed before the manager's sets exist, so each
			// constructor creates them if needed.
			if (ComponentFieldManager.validFields == null) {
				ComponentFieldManager.validFields = new System.Collections.Generic.HashSet<string> ();
			}
			if (ComponentFieldManager.stringsToFields == null) {
				ComponentFieldManager.stringsToFields = new System.Collections.Generic.Dictionary<string, IComponentFieldBase> ();
			}


			this.associatedStateFields = stateFields;
			this.fieldString = s;
			ComponentFieldManager.validFields.Add (s);
			// Dictionary.Add throws if two fields share a name, so field names must be unique.
			ComponentFieldManager.stringsToFields.Add (s, this);
		}

		public string fieldString { get; protected set; }

		public override string ToString () {
			return this.fieldString;
		}

		/// <summary>
		/// Does nothing when no state fields were given.
		/// </summary>
		public void AddStateFields(ComponentStateFieldContainer stateFieldContainer) {
			if (this.associatedStateFields == null) {
				return;
			}

			foreach (IComponentStateFieldBase stateField in this.associatedStateFields) {
				stateFieldContainer.AddField ( stateField );
			}
		}

	}
}
