/*
 * Prepares the per-match services. It builds range generation and pathfinding from the match grid
 * and starts the global status effect visuals. It then loads the player roster from the match
 * state and user id, and picks the local player for the match type and replay mode.
 */
using strange.extensions.command.impl;

namespace RalveZa
{
	public class InitMatchServicesCommand : Command
	{
		public InitMatchServicesCommand()
		{
		}

		[Inject]
		public ISwfUnitRangeGenerator rangeGenerator { get; set; }
		
		[Inject]
		public ISwfPathfinder pathFinder { get; set; }

		[Inject]
		public IGlobalStatusEffectService globalStatusEffectService { get; set; }

		[Inject]
		public IMatchPlayers matchPlayers { get; set; }

		[Inject]
		public MatchStateInitParams initParams { get; set; }
		
		public override void Execute()
		{
			rangeGenerator.Init(initParams.match.map.grid);
			pathFinder.Init(initParams.match.map.grid);
			globalStatusEffectService.StartGlobalStatusEffectVisuals();
			matchPlayers.Init(initParams.match.state, initParams.userId);
			matchPlayers.SetupLocalPlayer(initParams.match.type, initParams.isMatchReplayMode);
		}
	}
}
