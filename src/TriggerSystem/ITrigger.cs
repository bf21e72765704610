/*
 * Trigger contract: configured from a TriggerSetup, switched on and off, and notified when one of
 * its events fires.
 */
namespace RalveZa.TriggerSystem
{
	public interface ITrigger
	{
		string triggerName	{ get; }
		string triggerType	{ get; }

		void Setup(TriggerSetup setup);
		
		void Activate();
		void Deactivate();

		void OnEventFired(ITriggerEvent eventFired);
	}
}
