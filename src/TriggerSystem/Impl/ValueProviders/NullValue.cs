using RalveZa.TriggerSystem.Impl;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// A null written in the trigger data, kept so a parameter left empty on purpose still holds
	/// its position. Its value is always null.
	/// </summary>
	public class NullValue : TriggerValue<object>
	{
		public override object GetValue()
		{
			return null;
		}
	}
}
