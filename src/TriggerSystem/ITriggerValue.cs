/*
 * Value contract: the result is read through value, and Init takes child parameter values plus a
 * primitive value.
 */
using System.Collections.Generic;

namespace RalveZa.TriggerSystem
{
	public interface ITriggerValue : ITriggerElement
	{
		object value { get; }

		void Init(List<ITriggerValue> paramValues, object primitiveValue);

		void SetDataBank(ITriggerDataBankProvider triggerDataBank);
	}
}
