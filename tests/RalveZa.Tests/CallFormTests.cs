using UnityEngine;
using Xunit;

namespace RalveZa.Tests
{
	/// <summary>
	/// Calls that the game made in another form than the one written, checked through the code
	/// that makes them.
	/// </summary>
	public class CallFormTests
	{
		class Blackboard { }
		class Unselected : State<Blackboard> { }
		class Enabled : StateMachine<Blackboard> { }

		[Fact]
		public void ATypedMachineNestsAsAStateOfItsParentAndSharesItsBlackboard()
		{
			// As EntitySelectionController nests EntitySelectionEnabledStateMachine.
			var blackboard = new Blackboard();
			var parent = new StateMachine<Blackboard>("selection", blackboard);
			// The typed machine is added as a state of the parent and is given the same
			// blackboard. The asserts below check that its own states share it too.
			Enabled enabled = parent.AddState<Enabled>(blackboard);
			enabled.AddState<Unselected>(blackboard);
			enabled.SetInitialState<Unselected>();
			parent.SetInitialState<Enabled>();

			// Starting the parent enters Enabled, which in turn enters Unselected. Without both
			// initial states, currentState would have nothing to cast.
			parent.Start();

			Assert.True(enabled.isRunning);
			Assert.Same(blackboard, enabled.data);
			Assert.Same(blackboard, ((Unselected)enabled.currentState).data);
		}

		[Fact]
		public void PlaybackControlsListenWhileTheMediatorIsRegistered()
		{
			EngineLoop.Reset();
			GameObject go = new GameObject("playback controls");
			MatchPlaybackControlsView view = go.AddComponent<MatchPlaybackControlsView>();
			MatchPlaybackControlsMediator mediator = go.AddComponent<MatchPlaybackControlsMediator>();
			mediator.view = view;
			mediator.showPlaybackControlsSignal = new ShowPlaybackControlsSignal();
			mediator.goToBattlesMenuSignal = new GoToBattlesMenuSignal();
			mediator.nonPlayerControllerStartedSignal = new NonPlayerControllerStartedSignal();
			int exits = 0;
			mediator.goToBattlesMenuSignal.AddListener(() => exits++);

			mediator.OnRegister();
			view.onExitButtonClicked.Dispatch(null);
			Assert.Equal(1, exits);

			// After OnRemove the same click must not reach goToBattlesMenuSignal, so the count
			// stays at 1.
			mediator.OnRemove();
			view.onExitButtonClicked.Dispatch(null);
			Assert.Equal(1, exits);
		}

		[Fact]
		public void HeatOfAnEnemyUnitPeaksOnItsTileUnderTheEnemyProperties()
		{
			var heatMap = new PlayboardHeatMap(8, 8);
			UnitModel enemy = new UnitModel(new UnitVO { uid = 3, id = "grunt_1", hp_max = 10 });
			// The first argument is not the position; the peak is expected at (5, 2) from the last
			// two.
			enemy.currentTile = new TileModel(1, 5, 2);

			heatMap.Add(enemy, true);

			Point2 position;
			Assert.True(heatMap.MaxHeatPosition(PlayboardHeatMapProperty.EnemyUnits, out position));
			Assert.Equal(new Point2(5, 2), position);
			Assert.True(heatMap.MaxHeatPosition(PlayboardHeatMapProperty.EnemyPresence, out position));
			Assert.Equal(new Point2(5, 2), position);
			// With only an enemy added, the ally properties have no heat, and MaxHeatPosition
			// returns false for them.
			Assert.False(heatMap.MaxHeatPosition(PlayboardHeatMapProperty.AllyUnits, out position));
			Assert.False(heatMap.MaxHeatPosition(PlayboardHeatMapProperty.AllyPresence, out position));
		}
	}
}
