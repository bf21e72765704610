/*
 * Action contract: initialised with parameter values, handed a data bank, and run through an
 * IEnumerator that can be stepped.
 */
using System.Collections;
using System.Collections.Generic;

namespace RalveZa.TriggerSystem
{
	public interface ITriggerAction : ITriggerElement
	{
		void Init(List<ITriggerValue> parameterValues);

		IEnumerator Execute();

		void SetDataBank(ITriggerDataBankProvider triggerDataBank);
	}
}
