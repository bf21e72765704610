/*
 * When a remote update reports a PVP match as won, surrendered or out of turns, asks for a fresh
 * balance from the server.
 */
using strange.extensions.command.impl;

namespace RalveZa
{
	public class MatchOperationCommand : Command
	{
		[Inject]
		public OperationType operationType { get; set; }

		[Inject]
		public MatchVO matchVO { get; set; }

		[Inject]
		public IMatchService matchService { get; set; }

		[Inject]
		public UpdateBalanceFromServerSignal updateBalanceFromServerSignal { get; set; }

		public override void Execute()
		{
			// Local operations and other match types fall through and do nothing.
			if (operationType == OperationType.UPDATEREMOTE && matchVO.match_type == MatchType.PVP.id)
			{
				// A turn count of zero or below counts as finished, even when the state is not one
				// of the completed ones.
				if (matchVO.state == MatchServerState.COMPLETED_VICTORY.id || matchVO.state == MatchServerState.COMPLETED_SURRENDER.id || matchService.TurnsLeft(matchVO.turns) < 1)
				{
					updateBalanceFromServerSignal.Dispatch();
				}
			}
		}
	}
}
