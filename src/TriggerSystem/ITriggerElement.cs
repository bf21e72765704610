namespace RalveZa.TriggerSystem
{
	/// <summary>
	/// What events, conditions, values and actions of a trigger share: the trigger hands each its
	/// data bank.
	/// </summary>
	public interface ITriggerElement
	{
		void SetDataBank(ITriggerDataBankProvider triggerDataBank);
	}
}
