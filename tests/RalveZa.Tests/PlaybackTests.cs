using System;
using System.Collections.Generic;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using UnityEngine;
using Xunit;

namespace RalveZa.Tests
{
	public class PlaybackTests
	{
		/// <summary>A command that writes its name to a shared log when it runs.</summary>
		class LoggedCommand : BasePlayerCommand
		{
			public string label;
			public List<string> log;

			public override IPlayerCommandResult Execute(MatchModel match)
			{
				log.Add("run " + label);
				return new BasePlayerCommandResult();
			}
		}

		[Fact]
		public void PlaybackReplaysARecordedTurnsCommandsInOrderOneAfterAnother()
		{
			EngineLoop.Reset();
			CrossContextInjectionBinder binder = new CrossContextInjectionBinder();
			binder.Bind<ICrossContextInjectionBinder>().ToValue(binder).ToName(GameSceneInjection.MATCH_INJECTION_BINDER);
			binder.Bind<ExecuteCommandBeginSignal>().ToSingleton();
			binder.Bind<ExecuteCommandEndSignal>().ToSingleton();
			binder.Bind<VisualPlaybackCommandEndedSignal>().ToSingleton();
			binder.Bind<NonPlayerControllerStartedSignal>().ToSingleton();
			binder.Bind<NonPlayerControllerEndedSignal>().ToSingleton();
			binder.Bind<AllPlaybackCommandsCompleteSignal>().ToSingleton();
			binder.Bind<IInputService>().ToValue(new NoInput());
			binder.Bind<IMatchSceneLock>().To<MatchSceneLock>().ToSingleton();

			GameObject root = new GameObject("match");
			PlayerCommandService commandService = root.AddComponent<PlayerCommandService>();
			commandService.playerCommandsContainer = root.transform;
			// The service is injected before it is bound, so the binder never has to build it.
			binder.injector.Inject(commandService);
			binder.Bind<IPlayerCommandService>().ToValue(commandService);
			ListPlayerCommandContainer turnActions = new ListPlayerCommandContainer();
			commandService.Init(turnActions, null);
			commandService.SetVisualConfiguration(new NoVisuals());

			// Two turns are played and stored as the match records them.
			List<string> log = new List<string>();
			EndTurnPlayerCommand firstEnd = new EndTurnPlayerCommand();
			IPlayerCommand[] played =
			{
				new LoggedCommand { label = "move", log = log },
				new LoggedCommand { label = "attack", log = log },
				firstEnd,
				new LoggedCommand { label = "deploy", log = log },
				new EndTurnPlayerCommand()
			};
			foreach (IPlayerCommand command in played)
			{
				commandService.ExecuteAndStore(command, null);
			}
			// Ten frames let the stored commands finish. The two end-turn commands make totalTurns
			// 2.
			EngineLoop.RunFrames(10);
			Assert.Equal(2, turnActions.totalTurns);
			// Cleared so that only the runs made by playback are compared below.
			log.Clear();

			PlaybackController playback = root.AddComponent<PlaybackController>();
			binder.injector.Inject(playback);
			binder.GetInstance<ExecuteCommandEndSignal>().AddListener(c => log.Add("end " + ((c as LoggedCommand) != null ? ((LoggedCommand)c).label : "turn")));
			bool complete = false;
			binder.GetInstance<AllPlaybackCommandsCompleteSignal>().AddListener(() => complete = true);

			// Replays turn 0 only: move, attack and the first end turn. The deploy from turn 1
			// must not run.
			playback.StartPlayback(turnActions.GetTurnCommands(0));
			Assert.True(playback.isPlayback);
			// RunUntil gives false if the complete signal has not fired within 300 frames.
			Assert.True(EngineLoop.RunUntil(() => complete, 300));

			// Each command starts only once the one before it has finished.
			Assert.Equal(new[] { "run move", "end move", "run attack", "end attack", "end turn" }, log);
			Assert.False(playback.isPlayback);
			// Playback must not store the replayed commands again, so the turn count is unchanged.
			Assert.Equal(2, turnActions.totalTurns);
		}
	}
}
