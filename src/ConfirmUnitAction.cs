/*
 * Confirm entry with the localized CONFIRM label at priority 70. SelectUnitAction also uses 70, so
 * sorting by priority then by label decides their order.
 */
using RalveZa;

namespace RalveZa {
    public class ConfirmUnitAction : UnitAction
    {
        public ConfirmUnitAction()
        {

        }

        public override UnitActionIdentifier actionIdentifier
        {
            get { return UnitActionIdentifier.CONFIRM; }
        }

        public override string actionText { get { return Localization.Get("CONFIRM"); } }

        public override int priority { get { return UnitActionPriority.PRIORITY_CONFIRM; } }
    }
}
