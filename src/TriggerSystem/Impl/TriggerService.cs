using System.Collections.Generic;

namespace RalveZa.TriggerSystem.Impl
{
    /// <summary>
    /// Keeps the trigger groups by name (GLOBAL_TRIGGERS, MATCH_TRIGGERS) and turns each on and off
    /// as a whole. It remembers which groups are active, so activating an active group, deactivating
    /// an inactive one, or removing a group in either state is safe.
    /// </summary>
    public class TriggerService : ITriggerService
    {
        Dictionary<string, ITriggerGroup> triggerGroups = new Dictionary<string, ITriggerGroup>();
        List<string> activeGroupNames = new List<string>();

        /// <summary>
        /// Deactivates and drops every group, so loading the global triggers again starts clean.
        /// </summary>
        public void Init()
        {
            List<string> groupNames = new List<string>(triggerGroups.Keys);
            for (int i = 0; i < groupNames.Count; i++)
            {
                RemoveTriggerGroup(groupNames[i]);
            }
        }

        /// <summary>
        /// A group added under a name already in use replaces the old one, which is deactivated
        /// first; the new group starts inactive.
        /// </summary>
        public void AddTriggerGroup(string triggerGroupName, ITriggerGroup groupToAdd)
        {
            if (groupToAdd == null)
            {
                throw new System.ArgumentNullException("groupToAdd");
            }

            if (triggerGroups.ContainsKey(triggerGroupName))
            {
                Logger.Warn("Trigger group '" + triggerGroupName + "' already exists. Replacing it.");
                RemoveTriggerGroup(triggerGroupName);
            }

            triggerGroups.Add(triggerGroupName, groupToAdd);
        }

        /// <summary>
        /// An unknown name is logged and ignored.
        /// </summary>
        public void RemoveTriggerGroup(string triggerGroupName)
        {
            if (!triggerGroups.ContainsKey(triggerGroupName))
            {
                Logger.Warn("No trigger group '" + triggerGroupName + "' to remove.");
                return;
            }

            DeactivateTriggers(triggerGroupName);
            triggerGroups.Remove(triggerGroupName);
        }

        /// <summary>
        /// Throws for an unknown name.
        /// </summary>
        public void ActivateTriggers(string triggerGroupName)
        {
            ITriggerGroup group = GetGroup(triggerGroupName);
            if (activeGroupNames.Contains(triggerGroupName))
            {
                return;
            }

            Logger.Log("Activating trigger group '" + triggerGroupName + "'.", TriggerLoggerLevel.TriggerSystem);
            group.ActivateTriggers();
            activeGroupNames.Add(triggerGroupName);
        }

        /// <summary>
        /// Throws for an unknown name; an inactive group is left as it is.
        /// </summary>
        public void DeactivateTriggers(string triggerGroupName)
        {
            ITriggerGroup group = GetGroup(triggerGroupName);
            if (!activeGroupNames.Contains(triggerGroupName))
            {
                return;
            }

            Logger.Log("Deactivating trigger group '" + triggerGroupName + "'.", TriggerLoggerLevel.TriggerSystem);
            activeGroupNames.Remove(triggerGroupName);
            group.DeactivateTriggers();
        }

        ITriggerGroup GetGroup(string triggerGroupName)
        {
            ITriggerGroup group;
            if (!triggerGroups.TryGetValue(triggerGroupName, out group))
            {
                throw new System.Exception("Unknown trigger group '" + triggerGroupName + "'.");
            }
            return group;
        }
    }
}
