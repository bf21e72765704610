using RalveZa.TriggerSystem.Impl;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// A constant text from the trigger data, such as a counter name or a UI trigger id.
	/// </summary>
	public class StringValue : TriggerValue<string>
	{
	}
}
