/*
 * Load entry labelled LOAD at priority 20, the same as attack, so sorting by priority then by
 * label orders those two by their text.
 */
using RalveZa;

namespace RalveZa {
    public class LoadUnitAction : UnitAction
    {
        public LoadUnitAction ()
        {

        }

        public override UnitActionIdentifier actionIdentifier {
            get { return UnitActionIdentifier.LOAD; }
        }

        public override string actionText { get { return Localization.Get("LOAD"); } }

        public override int priority {
            get { return UnitActionPriority.PRIORITY_HIGH; }
        }
    }
}
