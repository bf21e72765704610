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
        public TriggerActionAttribute(string _uid, string _name, string _category, string _description, string _summaryFormat)
        {
            this.id = _uid;
            this.name = _name;
            this.category = _category;
            this.documentation = _description;
            this.template = _summaryFormat;
        }

        public string id { get; private set; }

        private string name { set; get; }

        private string category { set; get; }

        private string documentation { set; get; }

        private string template { set; get; }
    }
}
