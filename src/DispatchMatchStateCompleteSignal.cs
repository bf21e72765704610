using strange.extensions.command.impl;


namespace RalveZa {
	/// <summary>
	/// Dispatch a match model load complete signal
	/// (not inheriting from TurboCommand as we only 
	/// execute this command because it's easier/quicker 
	/// to string command series together than write signal handlers).
	/// </summary>
	public class DispatchMatchStateCompleteSignal : Command {
		[Inject]
		public InitMatchStateCompleteSignal initMatchStateCompleteSignal { get; set; }

		[Inject]
		public MatchStateInitParams initParams { get; set; }

		public override void Execute() {
			initMatchStateCompleteSignal.Dispatch(initParams.match.state);
		}
	}
}
