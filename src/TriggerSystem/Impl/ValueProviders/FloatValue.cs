using RalveZa.TriggerSystem.Impl;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// A constant decimal number from the trigger data; the value creator has already narrowed Json.NET's double to float.
	/// </summary>
	public class FloatValue : TriggerValue<float>
	{
	}
}
