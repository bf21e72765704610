using Xunit;

namespace RalveZa.Tests
{
	public class StateMachineTests
	{
		class Idle : State { }
		class Walking : State { }
		class Running : State { }

		[Fact]
		public void ChangesStateAndRefusesATransitionItsTargetDoesNotAllow()
		{
			StateMachine machine = new StateMachine("legs");
			machine.AddState<Idle>();
			// Walking may be entered only from Idle.
			machine.AddState<Walking>().AddFrom<Idle>();
			machine.AddState<Running>().AddFrom<Walking>();
			machine.SetInitialState<Idle>();

			StateTransitionData denied = null;
			machine.stateTransitionDeniedSignal.AddListener(data => denied = data);
			StateTransitionData completed = null;
			machine.stateTransitionCompleteSignal.AddListener(data => completed = data);

			machine.Start();
			// Running allows only Walking as a source, so from Idle the change is denied. The
			// state stays Idle and the denied signal lists the allowed sources.
			machine.ChangeState<Running>();

			Assert.IsType<Idle>(machine.currentState);
			Assert.IsType<Running>(denied.toState);
			// Allowed sources are reported as type names.
			Assert.Equal(new[] { typeof(Walking).ToString() }, denied.allowedStates);

			machine.ChangeState<Walking>();

			Assert.IsType<Walking>(machine.currentState);
			Assert.IsType<Idle>(completed.fromState);
		}

		[Fact]
		public void ANestedMachineStartsWhenEnteredAndStopsWhenLeft()
		{
			StateMachine parent = new StateMachine("parent");
			StateMachine child = new StateMachine("child");
			child.AddState<Idle>();
			child.SetInitialState<Idle>();
			// The nested machine is a state of its parent and is referred to by its name, "child".
			parent.AddState(child);
			parent.AddState<Walking>();
			parent.SetInitialState("child");

			parent.Start();
			Assert.True(child.isRunning);
			Assert.IsType<Idle>(child.currentState);

			parent.ChangeState<Walking>();
			Assert.False(child.isRunning);
			// Leaving the nested machine stops it and clears its current state.
			Assert.Null(child.currentState);
		}
	}
}
