/*
 * Create entry labelled CREATE at priority 30 that also carries the unit type to spawn.
 */
using RalveZa;

namespace RalveZa {
    public class CreateUnitAction : UnitAction
    {
        public CreateUnitAction ()
        {
        }

        public override UnitActionIdentifier actionIdentifier {
            get { return UnitActionIdentifier.CREATE; }
        }

        public override string actionText { get { return Localization.Get("CREATE"); } }

        public override int priority {
            get { return UnitActionPriority.PRIORITY_CREATE; }
        }

        //Encapsulates the unit type to spawn
        public ComponentedUnitVO unit { get; private set; }

        /// <summary>
        /// Returns this so the type can be set while the action is built, e.g. new
        /// CreateUnitAction().SetUnitType(vo). The unit stays null until this is called.
        /// </summary>
        public CreateUnitAction SetUnitType(ComponentedUnitVO unit)
        {
            this.unit = unit;
            return this;
        }
    }
}
