using System.Collections.Generic;

namespace RalveZa.TriggerSystem.Impl
{
    /// <summary>
    /// Named values shared by one trigger. Persistent values stay until a full clean; temporary
    /// values are removed after every round.
    /// </summary>
    public class TriggerDataBank : ITriggerDataBankProvider
    {
        Dictionary<string, object> triggerGroupData;
        List<string> tempDataNames;

        public TriggerDataBank()
        {
            triggerGroupData = new Dictionary<string, object>();
            tempDataNames = new List<string>();
        }

        /// <summary>
        /// Throws on a duplicate name, whether the old value is persistent or temporary.
        /// </summary>
        public void AddValue(string name, object value, bool isPersistent)
        {
            if (triggerGroupData.ContainsKey(name))
            {
                throw new System.ArgumentException(
                    string.Format("Value with name '{0}' already exists.", name), "name");
            }

            SetValue(name, value, isPersistent);
        }

        /// <summary>
        /// Overwrites freely. Once a name is marked temporary, setting it again as persistent does
        /// not make it persistent.
        /// </summary>
        public void SetValue(string name, object value, bool isPersistent = true)
        {
            triggerGroupData[name] = value;

            if (!isPersistent && !tempDataNames.Contains(name))
            {
                tempDataNames.Add(name);
            }
        }

        /// <summary>
        /// Throws if the name is missing; a cast to the wrong type throws InvalidCastException.
        /// </summary>
        public T GetValue<T>(string name)
        {
            if (!triggerGroupData.ContainsKey(name))
            {
                throw new System.Exception("There is no data stored with name '" + name + "'");
            }

            return (T)triggerGroupData[name];
        }

        /// <summary>
        /// With false, only names added as temporary are removed.
        /// </summary>
        public void CleanData(bool includingPersistent)
        {
            if (includingPersistent)
            {
                triggerGroupData.Clear();
                tempDataNames.Clear();
            }
            else
            {
                // Remove only the temp variables
                for (int i = 0; i < tempDataNames.Count; ++i)
                {
                    string valueToRemove = tempDataNames[i];
                    triggerGroupData.Remove(valueToRemove);
                }

                tempDataNames.Clear();
            }
        }
    }
}
