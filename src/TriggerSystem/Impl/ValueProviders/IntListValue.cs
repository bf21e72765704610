using System.Collections.Generic;
using RalveZa.TriggerSystem.Impl;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// A constant array of whole numbers from the trigger data; the value creator has already turned
	/// the JSON array into a List of int.
	/// </summary>
	public class IntListValue : TriggerValue<List<int>>
	{
	}
}
