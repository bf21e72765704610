/*
 * Generic base for trigger actions that run a player command. Execute creates the command through
 * the player command service and lets the subclass fill it in through Init. It then executes and
 * stores the command, and yields each frame until the completion callback fires.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	public abstract class ExecutePlayerCommandTriggerAction<TPlayerCommand> : TriggerAction where TPlayerCommand : IPlayerCommand, new()
    {
        #region Injects
        [Inject]
        public IPlayerCommandService playerCommandService { get; set; }
        #endregion

        #region privates
        private bool waitingForCommandToComplete;
        #endregion

        public override IEnumerator Execute()
        {
            var command = playerCommandService.CreatePlayerCommand<TPlayerCommand>();

            Init( command );

            // The flag is raised before ExecuteAndStore so that a callback run synchronously
            // inside that call still clears it, and the loop below then never yields.
            waitingForCommandToComplete = true;

            playerCommandService.ExecuteAndStore( command, (IPlayerCommand cmd) => {
                waitingForCommandToComplete = false;
            } );

            while( waitingForCommandToComplete )
                yield return null;
        }

        // Subclasses implement this to set up the command.
        protected abstract void Init( TPlayerCommand playerCommand );
    }
}
