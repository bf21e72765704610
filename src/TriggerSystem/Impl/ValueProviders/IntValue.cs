using RalveZa.TriggerSystem.Impl;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// A constant whole number from the trigger data; the value creator has already narrowed Json.NET's Int64 to int.
	/// </summary>
	public class IntValue : TriggerValue<int>
	{
	}
}
