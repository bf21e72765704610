/*
 * Base for unit actions. It supplies fallback values that subclasses override: an ERROR label and
 * identifier at the lowest priority. It also holds the component the action is attached to.
 */
using RalveZa;

namespace RalveZa {
    public abstract class UnitAction : IUnitAction
    {
        protected UnitAction ()
        {
        }

        public virtual string actionText
        {
            get { return "ERROR"; }
        }

        public virtual UnitActionIdentifier actionIdentifier
        {
            get { return UnitActionIdentifier.ERROR; }
        }

        public virtual int priority
        {
            get { return UnitActionPriority.PRIORITY_LOWEST; }
        }

        public ComponentModel associatedComponent { get; set; }

        /// <summary>
        /// Two actions match when their identifier and label are equal. Priority and the attached
        /// component are ignored.
        /// </summary>
        protected bool Equals(UnitAction other)
        {
            if (other == null) return false;
            if (actionIdentifier != other.actionIdentifier) return false;
            if (actionText != other.actionText) return false;
			return true;
        }
    }
}
