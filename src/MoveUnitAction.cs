/*
 * Move entry labelled MOVE at priority 10, the smallest named priority, so it comes first in an
 * ascending priority sort.
 */
using RalveZa;

namespace RalveZa {
    public class MoveUnitAction : UnitAction
    {
        public MoveUnitAction ()
        {

        }

        public override UnitActionIdentifier actionIdentifier {
            get { return UnitActionIdentifier.MOVE; }
        }

        public override string actionText { get { return Localization.Get("MOVE"); } }

        public override int priority {
            get { return UnitActionPriority.PRIORITY_HIGHEST; }
        }
    }
}
