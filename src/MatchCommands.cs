/*
 * Three turn-flow commands. One loads or resets the match's turn action list, one runs the AI for
 * the controlling player, and one executes a start-of-turn player command. The last two call
 * Retain, so each command stays open until its callback calls Release.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;

namespace RalveZa
{
	public class InitTurnActionsCommand : Command
	{
		public InitTurnActionsCommand() 
		{ 
		}
		
		[Inject]
		public IPlayerCommandDeserializer<string> commandDeserializer { get; set; }
		
		[Inject]
		public IPlayerCommandService playerCommandService { get; set; }
		
		[Inject]
		public MatchStateInitParams initParams { get; set; }
		
		public override void Execute()
		{
			// Saved turn actions are deserialized for replays and resumed matches; only a new
			// match that is not a replay starts with an empty list.
			if (initParams.isMatchReplayMode || !initParams.isNewMatch)
			{
				initParams.match.turnActions.Deserialize(commandDeserializer, initParams.match.vo.turn_actions);	
			}
			else
			{
				initParams.match.turnActions.Reset();
			}


			playerCommandService.SetVisualMode(PlayerCommandVisualMode.Default.id);

		}
	}
	
	public class StartCpuTurnCommand : Command
	{
		[Inject]
		public MatchModel paramMatch { get; set; }
		
		[Inject]
		public PlayerStateModel paramControllingPlayer { get; set; }

		[Inject]
		public RalveZa.Spark.ISparkAgentService spark { get; set; }

		[Inject]
		public IPlayerCommandService playerCommandService { get; set; }
		
		public override void Execute()
		{
			// Playback visual mode stays on while the AI thinks, and OnAiComplete switches it back
			// to Default.
			playerCommandService.SetVisualMode(PlayerCommandVisualMode.Playback.id);
			
			spark.Think(paramControllingPlayer, paramMatch, OnAiComplete);
			Retain();
		}
		

		void OnAiComplete(List<IPlayerCommand> playerCommands)
		{
			playerCommandService.SetVisualMode(PlayerCommandVisualMode.Default.id);
			Release();
		}
	}
	
	public class ExecuteNewTurnCommand : Command
	{
		public ExecuteNewTurnCommand()
		{
		}

		[Inject]
		public IPlayerCommandService playerCommandService { get; set; }

		public override void Execute()
		{			
			IPlayerCommand playerCommand = playerCommandService.CreatePlayerCommand<StartNewTurnPlayerCommand>();
			playerCommandService.Execute(playerCommand, (IPlayerCommand cmd) => {
				Release();
			});
			Retain();
		}
	}
}
