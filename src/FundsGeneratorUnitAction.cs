/*
 * Funds-generation entry with the localized FUNDS_GENERATE label. It shares priority 50 with the
 * aura and self-affect actions, so sorting by priority then by label orders these three by their
 * text.
 */
using RalveZa;

namespace RalveZa {
    public class FundsGeneratorUnitAction : UnitAction
    {
        public FundsGeneratorUnitAction ()
        {

        }

        public override UnitActionIdentifier actionIdentifier {
            get { return UnitActionIdentifier.FUNDS_GENERATE; }
        }

        public override string actionText {
            get { return Localization.Get("FUNDS_GENERATE"); }
        }

        public override int priority {
            get { return UnitActionPriority.PRIORITY_LOW; }
        }
    }
}
