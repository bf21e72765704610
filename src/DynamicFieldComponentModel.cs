
/*
 * Component that adds one caller-chosen integer field beside the base ID, TYPE and VALUE fields.
 */
namespace RalveZa {
	public class DynamicFieldComponentModel : ComponentModel {
		public DynamicFieldComponentModel(ComponentVO vo, ComponentFieldBase<int> field, int value) : base(vo) {
			this.fields.AddField (field, value);

		}
	}
}
