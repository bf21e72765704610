namespace RalveZa
{
	/// <summary>
	/// Shows the replay button when a replay has played all its commands; a tap starts the
	/// playback again from the start of the match. The button hides whenever another controller
	/// takes the turn.
	/// </summary>
	public class ReplayButtonMediator : ListenerMediator
	{
		[Inject]
		public ReplayButtonView view { get; set; }

		[Inject]
		public AllPlaybackCommandsCompleteSignal allPlaybackCommandsCompleteSignal { get; set; }

		[Inject]
		public NonPlayerControllerStartedSignal nonPlayerControllerStartedSignal { get; set; }

		[Inject]
		public PlayReplayAgainSignal playReplayAgainSignal { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();
			view.SetVisible(false);
		}

		protected override void RegisterListeners()
		{
			base.RegisterListeners();
			RegisterListener(allPlaybackCommandsCompleteSignal, OnAllPlaybackCommandsComplete, ListenerMediationEvent.ON_REGISTER, ListenerMediationEvent.REMOVE);
			RegisterListener(nonPlayerControllerStartedSignal, OnNonPlayerControllerStarted, ListenerMediationEvent.ON_REGISTER, ListenerMediationEvent.REMOVE);
			RegisterListener<InputDetectable>(view.inputDetectable.inputClickSignal, OnReplayClicked);
		}

		private void OnAllPlaybackCommandsComplete()
		{
			view.SetVisible(true);
		}

		private void OnNonPlayerControllerStarted()
		{
			view.SetVisible(false);
		}

		private void OnReplayClicked(InputDetectable inputDetectable)
		{
			view.SetVisible(false);
			playReplayAgainSignal.Dispatch();
		}
	}
}
