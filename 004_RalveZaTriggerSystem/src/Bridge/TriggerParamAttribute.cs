using System;

namespace RalveZa.TriggerSystem.Bridge
{
    /// <summary>
    /// Documents one parameter by its zero-based index; nothing can be read back.
    /// </summary>
    public class TriggerParamAttribute : Attribute
    {
        public TriggerParamAttribute(int paramIndex, string paramDocumentation)
        {
            this.paramIndex = paramIndex;
            this.paramDocumentation = paramDocumentation;
        }

        private int paramIndex { set; get; }

        private string paramDocumentation { set; get; }
    }
}
