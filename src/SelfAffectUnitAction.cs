/*
 * Low-priority affect entry, labelled with the localized name of its attached component.
 */
using RalveZa;

namespace RalveZa {
    public class SelfAffectUnitAction : UnitAction
    {
        public SelfAffectUnitAction ()
        {

        }

        public override UnitActionIdentifier actionIdentifier {
            get { return UnitActionIdentifier.AFFECT; }
        }

        public override string actionText {
            // The direct cast throws InvalidCastException when the attached component is not an
            // AffectComponentModel.
            get { return Localization.Get(((AffectComponentModel)associatedComponent).name); }
        }

        public override int priority {
            get { return UnitActionPriority.PRIORITY_LOW; }
        }
    }
}
