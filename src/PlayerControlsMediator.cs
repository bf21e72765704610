namespace RalveZa
{
	/// <summary>
	/// Shows or hides the player controls as the deploy panel and the trigger system ask.
	/// </summary>
	public class PlayerControlsMediator : ListenerMediator
	{
		[Inject]
		public PlayerControlsView view { get; set; }

		[Inject]
		public SetPlayerControlsVisibilitySignal setPlayerControlsVisibilitySignal { get; set; }

		protected override void RegisterListeners()
		{
			base.RegisterListeners();
			RegisterListener(setPlayerControlsVisibilitySignal, OnSetPlayerControlsVisibility, ListenerMediationEvent.ON_REGISTER, ListenerMediationEvent.REMOVE);
		}

		private void OnSetPlayerControlsVisibility(bool visible)
		{
			view.SetVisible(visible);
		}
	}
}
