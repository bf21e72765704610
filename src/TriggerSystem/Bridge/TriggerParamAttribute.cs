using System;

namespace RalveZa.TriggerSystem.Bridge
{
    /// <summary>
    /// Documents one parameter by its zero-based index; only Key, the parameter's name, can be
    /// read back.
    /// </summary>
    public class TriggerParamAttribute : Attribute
    {
        public TriggerParamAttribute(int paramIndex) : this(paramIndex, null)
        {
        }

        public TriggerParamAttribute(int paramIndex, string paramDocumentation)
        {
            this.paramIndex = paramIndex;
            this.paramDocumentation = paramDocumentation;
        }

        private int paramIndex { set; get; }

        private string paramDocumentation { set; get; }

        public string Key { set; get; }
    }
}
