/*
 * Unload entry at priority 65 that carries the loaded unit. The action button shows that unit's
 * texture instead of an icon.
 */
using System;
using RalveZa;

namespace RalveZa {
    public class UnloadUnitAction : UnitAction
    {
        public UnloadUnitAction ()
        {

        }

        public override UnitActionIdentifier actionIdentifier {
            get { return UnitActionIdentifier.UNLOAD; }
        }

        public override string actionText {
            // Any {0} placeholder in the localized text is replaced with an empty string.
            get { return String.Format(Localization.Get("UNLOAD_ACTION"), String.Empty); }
        }

        public override int priority {
            get { return UnitActionPriority.PRIORITY_UNLOAD; }
        }

        public UnitModel loadedUnit { get; set; }
    }
}
