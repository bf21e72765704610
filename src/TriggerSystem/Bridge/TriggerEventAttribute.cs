using System;

namespace RalveZa.TriggerSystem.Bridge
{
    /// <summary>
    /// Marks a class as a trigger event; id and signalType can be read back, the rest is stored
    /// privately.
    /// </summary>
    public class TriggerEventAttribute : Attribute
    {
        public TriggerEventAttribute(string id, string name, string category, string documentation, string template, Type signalType)
        {
            this.id = id;
            this.name = name;
            this.documentation = documentation;
            this.category = category;
            this.template = template;
            // signalType is kept as given, and may be null.
            this.signalType = signalType;
        }

        public string id { get; private set; }

        private string name { set; get; }

        private string category { set; get; }

        private string documentation { set; get; }

        private string template { set; get; }

        public Type signalType { get; private set; }
    }
}
