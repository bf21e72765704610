/*
 * Tags a component effect class with a string id, as in [ComponentEffect("armor")].
 */
using System;

namespace RalveZa {

	public class ComponentEffectAttribute  : Attribute, INamedAttribute {
		public ComponentEffectAttribute(string id) {
			this.id = id;
		}

		public string id {get; private set;}
	}

}
