namespace RalveZa
{
	/// <summary>
	/// Draws what the entity selection plans: the path, the deploy confirm marker, or nothing.
	/// </summary>
	public class MovementPathMediator : ListenerMediator
	{
		[Inject]
		public MovementPathView view { get; set; }

		[Inject]
		public UpdateMovementPathSignal updateMovementPathSignal { get; set; }

		[Inject]
		public UpdateMovementConfirmIndicatorSignal updateMovementConfirmIndicatorSignal { get; set; }

		[Inject]
		public ClearMovementPathSignal clearMovementPathSignal { get; set; }

		/// <summary>
		/// Each signal is tied to a view method at ON_REGISTER and released at REMOVE, so a removed
		/// mediator no longer drives the view.
		/// </summary>
		protected override void RegisterListeners()
		{
			// The base call comes first so that listeners set up by the base class are kept.
			base.RegisterListeners();
			RegisterListener(updateMovementPathSignal, view.ShowPath, ListenerMediationEvent.ON_REGISTER, ListenerMediationEvent.REMOVE);
			RegisterListener(updateMovementConfirmIndicatorSignal, view.ShowConfirmIndicator, ListenerMediationEvent.ON_REGISTER, ListenerMediationEvent.REMOVE);
			RegisterListener(clearMovementPathSignal, view.ClearPath, ListenerMediationEvent.ON_REGISTER, ListenerMediationEvent.REMOVE);
		}
	}
}
