/*
 * Runs a player command. It fires onCommandBegunExecuting, copies the stored path into move-or-act
 * commands, has the player command service execute and store the command, then switches selection
 * to the unselected state.
 */
using strange.extensions.signal.impl;

namespace RalveZa.EntitySelectionSystem
{
    public class ExecuteCommandManager : MoveOrActionManager
    {
        [Inject]
        public IPlayerCommandService playerCommandService { get; set; }

        public Signal onCommandBegunExecuting = new Signal();
        
        public override void CleanUp()
        {
            base.CleanUp();
            
            // A fresh signal drops every listener that was attached before cleanup.
            onCommandBegunExecuting = new Signal();
        }

        public T CreateCommand<T>() where T : IPlayerCommand, new()
        {
            return playerCommandService.CreatePlayerCommand<T>();
        }

        public void ExecuteCommand(IPlayerCommand command)
        {
            onCommandBegunExecuting.Dispatch();
            
            if (command is BaseMoveOrActUnitPlayerCommand)
            {
                BaseMoveOrActUnitPlayerCommand act = command as BaseMoveOrActUnitPlayerCommand;
                blackboard.movementPathManager.SetMovementToCommand(act);
            }

            playerCommandService.ExecuteAndStore(command);

            blackboard.stateMachine.ChangeState<EntitySelectionEnabledUnselectedState>();
        }
    }
}
