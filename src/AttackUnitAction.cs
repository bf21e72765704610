/*
 * Attack entry at high priority. Its label is localized from the key passed to the constructor.
 * When no key was given, the label comes from the NAME field of the attached component.
 */
using RalveZa;

namespace RalveZa {
    public class AttackUnitAction : UnitAction
    {
        string						actionTextLocKey;

        public AttackUnitAction (string actionText = null)
        {
            actionTextLocKey = actionText;
        }

        public override UnitActionIdentifier actionIdentifier {
            get { return UnitActionIdentifier.ATTACK; }
        }

        public override string actionText {
            get {
                // With no key, associatedComponent must be set before actionText is read.
                return Localization.Get(actionTextLocKey != null ? actionTextLocKey : associatedComponent.GetFieldValue<string>(ComponentField.NAME));
            }
        }

        public override int priority {
            get { return UnitActionPriority.PRIORITY_HIGH; }
        }
    }
}
