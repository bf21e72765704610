/*
 * A set of triggers that are activated or deactivated together.
 */
namespace RalveZa.TriggerSystem
{
	public interface ITriggerGroup
	{
		void ActivateTriggers();
		void DeactivateTriggers();
	}
}
