/*
 * Back entry with the localized BACK label. At priority 72 it sorts after every named priority
 * except PRIORITY_LOWEST.
 */
using RalveZa;

namespace RalveZa {
    public class CancelUnitAction : UnitAction
    {
        public CancelUnitAction ()
        {

        }

        public override UnitActionIdentifier actionIdentifier {
            get { return UnitActionIdentifier.CANCEL; }
        }

        public override string actionText {
            get { return Localization.Get("BACK"); }
        }

        public override int priority {
            get { return UnitActionPriority.PRIORITY_CANCEL; }
        }
    }
}
