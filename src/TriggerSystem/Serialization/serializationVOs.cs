using System.Collections.Generic;

namespace RalveZa.TriggerSystem.Serialization
{
    /// <summary>
    /// Plain data form of a rule element; params is a nested tree of values.
    /// </summary>
    public abstract class TriggerElementVO
    {
        public TriggerValueVO[] @params;
    }

    public class TriggerActionVO : TriggerElementVO
    {
        public string action;

        public TriggerActionVO()
        {

        }

        /// <summary>
        /// Copy constructor: the params tree is copied deeply, and null params stay null.
        /// </summary>
        public TriggerActionVO(TriggerActionVO src)
        {
            this.action = src.action;
            if (src.@params != null)
            {
                this.@params = new TriggerValueVO[src.@params.Length];
                for (int i = 0; i < src.@params.Length; i++)
                {
                    TriggerValueVO curParam = src.@params[i];
                    this.@params[i] = new TriggerValueVO(curParam);
                }
            }
        }
    }

    /// <summary>
    /// File-level set of rules with descriptive fields; no copy constructor.
    /// </summary>
    public class TriggerCollectionVO
    {
        public TriggerCollectionVO()
        {

        }

        public string id { get; set; }

        public string type { get; set; }

        public string path { get; set; }

        public string name { get; set; }

        public string description { get; set; }

        public string variation { get; set; }

        public List<TriggerVO> triggers;
    }

    public class TriggerEventVO : TriggerElementVO
    {
        public string @event;

        public TriggerEventVO()
        {

        }

        public TriggerEventVO(TriggerEventVO src)
        {
            this.@event = src.@event;
            if (src.@params != null)
            {
                this.@params = new TriggerValueVO[src.@params.Length];
                for (int i = 0; i < src.@params.Length; i++)
                {
                    TriggerValueVO curParam = src.@params[i];
                    this.@params[i] = new TriggerValueVO(curParam);
                }
            }
        }
    }

    /// <summary>
    /// A value is either a func with params or a literal in value.
    /// </summary>
    public class TriggerValueVO : TriggerElementVO
    {
        public string func;
        public object value;

        public TriggerValueVO()
        {

        }

        public TriggerValueVO(TriggerValueVO src)
        {
            this.func = src.func;
            if (src.@params != null)
            {
                this.@params = new TriggerValueVO[src.@params.Length];
                for (int i = 0; i < src.@params.Length; i++)
                {
                    TriggerValueVO curParam = src.@params[i];
                    this.@params[i] = new TriggerValueVO(curParam);
                }
            }

            // At the moment it doesn't seem necessary to deep copy the object
            // Due to the fact that we don't intend to modify the objects we clone
            this.value = src.value;
        }
    }

    // Cloneable
    public class TriggerVO
    {
        /// <summary>
        /// Copy constructor: events, conditions and actions are copied deeply and must not be null.
        /// </summary>
        public TriggerVO()
        {

        }

        public TriggerVO(TriggerVO src)
        {
            this.name = src.name;

            this.triggerEvents = new List<TriggerEventVO>();
            foreach (TriggerEventVO curEvent in src.triggerEvents)
            {
                this.triggerEvents.Add(new TriggerEventVO(curEvent));
            }

            this.triggerConditions = new List<TriggerValueVO>();
            foreach (TriggerValueVO curCondition in src.triggerConditions)
            {
                this.triggerConditions.Add(new TriggerValueVO(curCondition));
            }

            this.triggerActions = new List<TriggerActionVO>();
            foreach (TriggerActionVO curAction in src.triggerActions)
            {
                this.triggerActions.Add(new TriggerActionVO(curAction));
            }
        }

        /// <summary>
        /// Alias for name.
        /// </summary>
        public string triggerName { get { return this.name; } set { this.name = value; } }

        public string name;

        public List<TriggerEventVO> triggerEvents;

        public List<TriggerValueVO> triggerConditions;

        public List<TriggerActionVO> triggerActions;
    }
}
