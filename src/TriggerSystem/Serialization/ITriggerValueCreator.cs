/*
 * Factory for ITriggerValue instances, made from a type with a parameterless constructor or from
 * serialized TriggerValueVO records, one at a time or as a list.
 */
using System.Collections.Generic;

namespace RalveZa.TriggerSystem.Serialization
{
	public interface ITriggerValueCreator
	{
		void Init();

		ITriggerValue					CreateValue<T>()			where T: ITriggerValue, new();
		List<ITriggerValue>			CreateValues(TriggerValueVO[] valueVos);
		ITriggerValue					CreateValue(TriggerValueVO valueVo);
	}
}
