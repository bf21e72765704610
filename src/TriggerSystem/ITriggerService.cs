/*
 * Service that keeps trigger groups under string names and activates or deactivates a whole group
 * by its name.
 */
namespace RalveZa.TriggerSystem
{
	public interface ITriggerService
	{
		void Init();

		void AddTriggerGroup(string triggerGroupName, ITriggerGroup groupToAdd);
		void RemoveTriggerGroup(string triggerGroupName);

		void ActivateTriggers(string triggerGroupName);
		void DeactivateTriggers(string triggerGroupName);
	}
}
