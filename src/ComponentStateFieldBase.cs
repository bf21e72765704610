using System;

namespace RalveZa {

	public class ComponentStateFieldBase<T> : IComponentStateFieldBase {


        protected string fieldString;

		/// <summary>
		/// Creates a new component state field which represents a field that it can be identified individually from other fields (like not being aggregated)
		/// </summary>
		/// <param name="s">Unique name of state field</param>
        public ComponentStateFieldBase(string s) {

			if (ComponentFieldStateManager.validFields == null) {
				ComponentFieldStateManager.validFields = new System.Collections.Generic.HashSet<string> ();
			}
			if (ComponentFieldStateManager.stringsToFields == null) {
				ComponentFieldStateManager.stringsToFields = new System.Collections.Generic.Dictionary<string, IComponentStateFieldBase> ();
			}

			this.fieldString = s;
			ComponentFieldStateManager.validFields.Add (s);
			// Throws on a duplicate name, so state field names must be unique.
			ComponentFieldStateManager.stringsToFields.Add (s, this);
        }

        public override string ToString() {
            return fieldString;
        }

        public string GetFieldString() {
            return fieldString;
        }

		/// <summary>
		/// Used to create the default value through Activator.CreateInstance.
		/// </summary>
		public Type GetDataType() {
			return typeof(T);
		}

		public ComponentState SerializeSelf(object value, string componentIdentifier) {
			// The cast throws if the stored value is not of type T.
			var stateData = new ComponentState (this.fieldString, (T) value, componentIdentifier);

			return stateData;
		}

	}
}
