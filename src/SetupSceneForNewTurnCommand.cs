/*
 * Sets the scene mode for a new turn: skipping a replay hides the message and turns cinematic mode
 * off, a replay that is not skipped turns it on, and otherwise nothing changes.
 */
using strange.extensions.command.impl;

namespace RalveZa
{
	public class SetupSceneForNewTurnCommand : Command
	{
		public SetupSceneForNewTurnCommand()
		{
		}

		[Inject]
		public IMessageService messageService { get; set; }

		[Inject]
		public SetCinematicModeSignal setCinematicModeSignal { get; set; }

		[Inject]
		public StartNewTurnSignalParams paramStartTurn { get; set; }

		public override void Execute()
		{
			if (paramStartTurn.isSkippingReplay)
			{
				messageService.HideMessage();
				setCinematicModeSignal.Dispatch(false);
			}
			else if (paramStartTurn.isReplayMode)
			{
				setCinematicModeSignal.Dispatch(true);
			}
		}
	}
}
