/*
 * Wait entry labelled WAIT at priority 60, between the low-priority entries at 50 and unload at
 * 65.
 */
using RalveZa;

namespace RalveZa {
    public class WaitUnitAction : UnitAction
    {
        public WaitUnitAction ()
        {

        }

        public override UnitActionIdentifier actionIdentifier {
            get { return UnitActionIdentifier.WAIT; }
        }

        public override string actionText { get { return Localization.Get("WAIT"); } }

        public override int priority {
            get { return UnitActionPriority.PRIORITY_WAIT; }
        }
    }
}
