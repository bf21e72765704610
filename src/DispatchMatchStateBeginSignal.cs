using strange.extensions.command.impl;


namespace RalveZa {
	/// <summary>
	/// Dispatch a match state begin signal
	/// (not inheriting from ITurboCommand as we only 
	/// execute this command because it's easier/quicker 
	/// to string command series together than write signal handlers).
	/// </summary>
	public class DispatchMatchStateBeginSignal : Command {
		[Inject]
		public InitMatchStateBeginSignal initMatchStateCompleteSignal { get; set; }

		[Inject]
		public MatchStateInitParams initParams { get; set; }

		public override void Execute() {
			initMatchStateCompleteSignal.Dispatch(initParams.match);
		}
	}
}
