/*
 * Select entry derived from the attack action. It overrides the identifier, label and priority, so
 * the key-or-component-name label logic is never used. It ranks with confirm at 70.
 */
using RalveZa;

namespace RalveZa {
    public class SelectUnitAction : AttackUnitAction
    {
        public SelectUnitAction () : base(null)
        {

        }

        public override UnitActionIdentifier actionIdentifier {
            get { return UnitActionIdentifier.SELECT; }
        }

        public override string actionText {
            get {
                return Localization.Get("SELECT");
            }
        }

        public override int priority {
            get { return UnitActionPriority.PRIORITY_CONFIRM; }
        }
    }
}
