/*
 * Base for trigger actions that stay pending until an executed player command passes the
 * subclass's ValidateCommand. Execute runs Setup and subscribes to commandExecutedSignal. It then
 * yields once per frame until a matching command arrives, and unsubscribes afterwards.
 */
using strange.extensions.signal.impl;
using System.Collections;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    public abstract class BaseWaitForCommandTriggerAction : TriggerAction
    {
        private bool waitingForCommand;

        [Inject]
        public ExecuteCommandEndSignal commandExecutedSignal { get; set; }
        [Inject]
        public ICurrentMatchService currentMatchService { get; set; }

        public override IEnumerator Execute()
        {
            Setup();

            // The flag is set before subscribing so that a match reported immediately is not
            // overwritten.
            waitingForCommand = true;

            commandExecutedSignal.AddListener(OnCommandExecuted);
            while (waitingForCommand)
            {
                yield return null;
            }
            commandExecutedSignal.RemoveListener(OnCommandExecuted);
        }

        protected abstract bool ValidateCommand(IPlayerCommand command);

        private void OnCommandExecuted(IPlayerCommand playerCommand)
        {
            if (ValidateCommand(playerCommand))
            {
                waitingForCommand = false;
            }
        }

        protected virtual void Setup()
        {
        }
    }
}
