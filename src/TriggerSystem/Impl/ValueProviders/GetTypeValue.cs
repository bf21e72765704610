using System;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The class with the given name, for example a signal for DispatchSimpleSignal. A name without
	/// a namespace is looked up in RalveZa; null when no class has the name.
	/// </summary>
	[TriggerValue("GetType", "Type", TriggerCateogy.General, "type ({0})")]
	public class GetTypeValue : TriggerValue<Type>
	{
		[TriggerParam(0, "Type name")]
		private string typeName
		{
			get { return GetParamValue<string>(0); }
		}

		public override Type GetValue()
		{
			Type foundType = Type.GetType(typeName);
			if (foundType == null)
			{
				foundType = typeof(TriggerValue<>).Assembly.GetType(typeName);
			}
			if (foundType == null)
			{
				foundType = typeof(TriggerValue<>).Assembly.GetType("RalveZa." + typeName);
			}

			if (foundType == null)
			{
				Logger.Error("Could not find type '" + typeName + "'.");
			}

			return foundType;
		}
	}
}
