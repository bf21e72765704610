using System;

namespace RalveZa {
	/// <summary>
	/// Stores required information to store needed information per component
	/// </summary>
	public class ComponentState {
		/// <summary>
		/// Stores grossly what is needed to store needed information per component
		/// </summary>
		/// <param name="f">field of the component that needs to be preserved, example: cool down</param>
		/// <param name="v">The value that needs to be preserved for said field</param>
		public ComponentState(string f, object v, string cId) {
			// The field is stored by name so it can be mapped back through
			// ComponentFieldStateManager when loaded.
			this.field = f;
			this.value = v;
			this.componentIdentifier = cId;
		}
		/// <summary>
		/// Holds the string of the field that needs to be preserved
		/// </summary>
		public String field { get; set; }
		/// <summary>
		/// Holds the identifier of the component so it can be attached to the right component when loaded
		/// </summary>
		public String componentIdentifier { get; set;}
		/// <summary>
		/// Holds value of the field it is preserving
		/// </summary>
		public object value { get; set; }
	}
}
