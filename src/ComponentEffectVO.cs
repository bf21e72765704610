namespace RalveZa
{
	/// <summary>
	/// One effect record from the "effect-*" data. The "type" value is the id given in
	/// [ComponentEffect] on the effect model, and picks the subclass that ComponentEffectConverter
	/// creates. A negative duration means the effect lasts forever.
	/// </summary>
	public class ComponentEffectVO : IIdentifiable
	{
		public string id { get; set; }
		public string type;
		public string stack_type;
		public string visual_id;
		public int duration;
		public StatusEffectPolarity statusPolarity;
	}
}
