using System.Collections.Generic;

namespace RalveZa.TriggerSystem.Impl
{
    /// <summary>
    /// Names a trigger script plus its initial data bank values; a null list becomes an empty one.
    /// </summary>
    public class TriggerScriptInfo
    {
        public TriggerScriptInfo(string triggerId, List<DataBankValue> initialDbValues = null)
        {
            this.triggerScriptId = triggerId;

            if (initialDbValues == null)
            {
                this.initialDatabankValues = new List<DataBankValue>();
            }
            else
            {
                // The given list is kept, not copied.
                this.initialDatabankValues = initialDbValues;
            }
        }

        public string triggerScriptId { get; private set; }

        public List<DataBankValue> initialDatabankValues { get; private set; }
    }
}
