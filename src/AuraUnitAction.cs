/*
 * Low-priority aura entry, labelled with the localized effect name of its attached component.
 */
using RalveZa;

namespace RalveZa {
    public class AuraUnitAction : UnitAction
    {
        public AuraUnitAction ()
        {

        }

        public override UnitActionIdentifier actionIdentifier {
            get { return UnitActionIdentifier.AURA; }
        }

        public override string actionText {
            get {
                // The as-cast gives null for a component that is not an AuraComponentModel, and
                // reading effectName then throws.
                return Localization.Get((associatedComponent as AuraComponentModel).effectName);
            }
        }

        public override int priority {
            get { return UnitActionPriority.PRIORITY_LOW; }
        }
    }
}
