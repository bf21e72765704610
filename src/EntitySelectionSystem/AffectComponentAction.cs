/*
 * Adds a self-affect entry to the unit's action menu and, when the entry is activated, executes an
 * AffectUnitPlayerCommand on the unit's current tile for this component.
 */
namespace RalveZa.EntitySelectionSystem
{
    public class AffectComponentAction : ComponentAction<AffectComponentModel>
    {
        public override void Init()
        {
            base.Init();

            // The menu calls OnAffectActionClicked with this action and an isActive flag each time
            // the entry is clicked.
            var action = new SelfAffectUnitAction();
            action.associatedComponent = associatedComponent;
            blackboard.actionMenuManager.AddAction(action, OnAffectActionClicked);
        }

        private void OnAffectActionClicked(IUnitAction unitAction, bool isActive)
        {
            // During an isDravavikDeploy deploy the unit has to be moved first; until then clicks are
            // ignored.
            if (!blackboard.isDravavikDeploy || blackboard.unitPathAndLocationManager.HasUnitMoved())
            {
                // When isActive is false the entry is only highlighted; the command is built only
                // when isActive is true.
                if(isActive)
                {
                    // currentLocation is used, not the original tile, so a unit that was moved
                    // this turn is affected at its new position.
                    var tileModel = blackboard.unitPathAndLocationManager.currentLocation;
                    AffectUnitPlayerCommand command = blackboard.commandManager.CreateCommand<AffectUnitPlayerCommand>();
                    command = command.Init(tileModel.uid, associatedComponent.id);
                    blackboard.commandManager.ExecuteCommand(command);
                }
                else
                {
                    blackboard.actionMenuManager.HighlightAction(unitAction);
                }
            }
        }
    }
}
