/*
 * Event contract: activated for one specific trigger, deactivated, and given a data bank.
 */
namespace RalveZa.TriggerSystem
{
	public interface ITriggerEvent : ITriggerElement
	{
		void Activate(ITrigger trigger);
		void Deactivate();

		void SetDataBank(ITriggerDataBankProvider triggerDataBank);
	}
}
