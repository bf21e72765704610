/*
 * Sets up three authentication state machines and then starts login. Each machine gets a fresh
 * blackboard that its own states share, and is cleared before its states are added and its initial
 * state chosen. All three are started before the login signal is dispatched with the session
 * provider.
 */
using strange.extensions.command.impl;

namespace RalveZa
{
    public class InitAuthCommand : Command
    {
        [Inject] public IStateMachine<TurboAuthBlackboard> turboAuthStateMachine { get; set; }
		[Inject] public IStateMachine<PlatformAuthBlackboard> platformAuthStateMachine { get; set; }
		[Inject] public IStateMachine<FacebookAuthBlackboard> facebookAuthStateMachine { get; set; }
		[Inject] public LoginSignal loginSignal { get; set; }
		
		public override void Execute()
		{
			Logger.Log("InitAuthCommand");
            InitStateMachines();
			loginSignal.Dispatch (TurboAuthProvider.SESSION);
		}
		
		void InitStateMachines()
		{
		
			var turboAuthBlackboard = new TurboAuthBlackboard ();
			turboAuthStateMachine.Clear();
			turboAuthStateMachine.data = turboAuthBlackboard;
			// Every state receives the same blackboard instance that is assigned to data, so they
			// share state through it.
			turboAuthStateMachine.AddState<TurboLoggedOutState>(turboAuthBlackboard);
			turboAuthStateMachine.AddState<TurboLoggedInState>(turboAuthBlackboard);
			turboAuthStateMachine.AddState<TurboLoggingInState>(turboAuthBlackboard);
			turboAuthStateMachine.AddState<TurboLoggingOutState>(turboAuthBlackboard);
			// The initial state is set after all states are added and before Start.
			turboAuthStateMachine.SetInitialState<TurboLoggedOutState>();
			turboAuthStateMachine.Start();
			
			var platformBlackboard = new PlatformAuthBlackboard();
			platformAuthStateMachine.Clear();
			platformAuthStateMachine.data = platformBlackboard;
			platformAuthStateMachine.AddState<PlatformLoggedOutState>(platformBlackboard);
			platformAuthStateMachine.AddState<PlatformLoggedInState>(platformBlackboard);
			platformAuthStateMachine.AddState<PlatformLoggingInState>(platformBlackboard);
			platformAuthStateMachine.SetInitialState<PlatformLoggedOutState>();
			platformAuthStateMachine.Start();
			
			var facebookBlackboard = new FacebookAuthBlackboard();
			facebookAuthStateMachine.Clear();
			facebookAuthStateMachine.data = facebookBlackboard;
			facebookAuthStateMachine.AddState<FacebookInitializingState>(facebookBlackboard);
			facebookAuthStateMachine.AddState<FacebookLoggedOutState>(facebookBlackboard);
			facebookAuthStateMachine.AddState<FacebookLoggedInState>(facebookBlackboard);
			facebookAuthStateMachine.AddState<FacebookLoggingInState>(facebookBlackboard);
			// Unlike the other two machines, this one starts in an initializing state rather than
			// a logged-out one.
			facebookAuthStateMachine.SetInitialState<FacebookInitializingState>();
			facebookAuthStateMachine.Start();
		}
    }
}
