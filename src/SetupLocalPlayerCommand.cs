/*
 * Picks the local player again from this turn's match type and replay flag, the same call
 * InitMatchServicesCommand makes.
 */
using strange.extensions.command.impl;

namespace RalveZa
{
	public class SetupLocalPlayerCommand : Command
	{
		public SetupLocalPlayerCommand()
		{
		}

		[Inject]
		public IMatchPlayers matchPlayers { get; set; }

		[Inject]
		public StartNewTurnSignalParams paramStartTurn { get; set; }

		public override void Execute()
		{
			matchPlayers.SetupLocalPlayer(paramStartTurn.match.type, paramStartTurn.isReplayMode);
		}
	}
}
