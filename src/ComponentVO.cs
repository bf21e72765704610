namespace RalveZa
{
	/// <summary>
	/// One component record from the "component-*" data. The "type" value picks the subclass that
	/// ComponentConverter creates, and ComponentFactory picks the model by that exact subclass.
	/// Field names follow the serialized data keys.
	/// </summary>
	public class ComponentVO : IIdentifiable
	{
		public string id { get; set; }

		/// <summary>
		/// One of the ComponentType ids, e.g. "attack" or "funds-generator".
		/// </summary>
		public string type;

		/// <summary>
		/// Additive value of a unit's price.
		/// </summary>
		public int value;
	}
}
