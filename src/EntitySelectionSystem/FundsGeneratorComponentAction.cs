/*
 * Adds a funds-generator entry to the unit's action menu and executes a
 * FundsGeneratorUnitPlayerCommand for this component's id when the entry is activated.
 */
namespace RalveZa.EntitySelectionSystem
{
    public class FundsGeneratorComponentAction : ComponentAction<FundsGeneratorComponentModel>
    {
        public override void Init()
        {
            base.Init();

            var action = new FundsGeneratorUnitAction();
            action.associatedComponent = associatedComponent;
            blackboard.actionMenuManager.AddAction(action, OnFundsActionClicked);
        }

        private void OnFundsActionClicked(IUnitAction unitAction, bool isActive)
        {
            // Like the self-affect action, this is locked until the unit moves off the building
            // during an isDravavikDeploy.
            if (!blackboard.isDravavikDeploy || blackboard.unitPathAndLocationManager.HasUnitMoved())
            {
                
                // A click with isActive false only highlights the entry. Unlike the affect
                // command, no tile is passed.
                if (isActive)
                {
                    FundsGeneratorUnitPlayerCommand command = blackboard.commandManager.CreateCommand<FundsGeneratorUnitPlayerCommand>();
                    // Init returns the command to execute, so its result replaces the created
                    // instance.
                    command = command.Init(associatedComponent.id);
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
