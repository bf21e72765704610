using System;

namespace RalveZa.TriggerSystem.Bridge
{
    /// <summary>
    /// Marks a class as a trigger action; only id can be read back, the other fields are stored
    /// privately.
    /// </summary>
    public class TriggerActionAttribute : Attribute
    {
        /// <summary>
        /// Takes the id, display name, category, documentation and template text in that order.
        /// </summary>
        public TriggerActionAttribute(string id, string name, string category, string documentation, string template)
        {
            this.id = id;
            this.name = name;
            this.category = category;
            this.documentation = documentation;
            this.template = template;
        }

        public string id { get; private set; }

        private string name { set; get; }

        private string category { set; get; }

        private string documentation { set; get; }

        private string template { set; get; }
    }
}
