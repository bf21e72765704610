using RalveZa.TriggerSystem.Impl;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// A constant true or false written in the trigger data, as a condition or a parameter.
	/// </summary>
	public class BooleanValue : TriggerValue<bool>
	{
	}
}
