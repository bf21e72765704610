using System.Collections.Generic;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl
{
    /// <summary>
    /// Holds the triggers from one loader and activates or deactivates them together.
    /// </summary>
    public class TriggerGroup : ITriggerGroup
    {
        string groupName { set; get; }

        List<ITrigger> triggers = new List<ITrigger>();

        public TriggerGroup(string name, ITriggerDataLoader triggerDataLoader)
        {
            this.groupName = name;
            LoadTriggers(triggerDataLoader);
        }

        /// <summary>
        /// Stops at the first trigger that throws; the triggers before it stay active.
        /// </summary>
        public void ActivateTriggers()
        {
            for (int i = 0; i < triggers.Count; i++)
            {
                ITrigger curTrigger = triggers[i];
                curTrigger.Activate();
            }
        }

        public void DeactivateTriggers()
        {
            for (int i = 0; i < triggers.Count; i++)
            {
                ITrigger curTrigger = triggers[i];
                curTrigger.Deactivate();
            }
        }

        /// <summary>
        /// A null result from the loader leaves the list empty.
        /// </summary>
        void LoadTriggers(ITriggerDataLoader triggerDataLoader)
        {
            List<ITrigger> loadedTriggers = triggerDataLoader.LoadTriggers();

            if (loadedTriggers != null)
            {
                triggers = loadedTriggers;
            }
        }
    }
}
