using System;

namespace RalveZa.TriggerSystem.Bridge
{
    /// <summary>
    /// Marks a class as a trigger value; only id can be read back.
    /// </summary>
    public class TriggerValueAttribute : Attribute
    {
        public TriggerValueAttribute(string id, string name, string category, string template)
        {
            this.id = id;
            this.name = name;
            this.category = category;
            this.template = template;
        }

        public string id { get; private set; }

        private string name { set; get; }

        private string category { set; get; }

        private string template { set; get; }
    }
}
