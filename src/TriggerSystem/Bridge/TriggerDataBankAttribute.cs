using System;

namespace RalveZa.TriggerSystem.Bridge
{
    /// <summary>
    /// Documents a data bank value by name and whether it is persistent; none of the fields can be
    /// read back.
    /// </summary>
    public class TriggerDataBankAttribute : Attribute
    {
        public TriggerDataBankAttribute(string documentation, string databankValueName, bool persistent = false)
        {
            this.documentation = documentation;
            this.databankValueName = databankValueName;
            this.persistent = persistent;
        }

        private string documentation { set; get; }

        private string databankValueName { set; get; }

        private bool persistent { set; get; }
    }
}
