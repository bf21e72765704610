namespace RalveZa
{
	/// <summary>
	/// Shows the skip button while a replay plays; a tap stops the playback and skips to the
	/// match's final state.
	/// </summary>
	public class ReplaySkipButtonMediator : ListenerMediator
	{
		[Inject]
		public ReplaySkipButtonView view { get; set; }

		[Inject]
		public IPlaybackController playbackController { get; set; }

		[Inject]
		public NonPlayerControllerStartedSignal nonPlayerControllerStartedSignal { get; set; }

		[Inject]
		public NonPlayerControllerEndedSignal nonPlayerControllerEndedSignal { get; set; }

		[Inject]
		public SkipReplaySignal skipReplaySignal { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();
			view.SetVisible(playbackController.isPlayback);
		}

		protected override void RegisterListeners()
		{
			base.RegisterListeners();
			RegisterListener(nonPlayerControllerStartedSignal, OnNonPlayerControllerStarted, ListenerMediationEvent.ON_REGISTER, ListenerMediationEvent.REMOVE);
			RegisterListener(nonPlayerControllerEndedSignal, OnNonPlayerControllerEnded, ListenerMediationEvent.ON_REGISTER, ListenerMediationEvent.REMOVE);
			RegisterListener<InputDetectable>(view.inputDetectable.inputClickSignal, OnSkipClicked);
		}

		/// <summary>
		/// The AI's turns start a non-player controller too; only a playback shows the button.
		/// </summary>
		private void OnNonPlayerControllerStarted()
		{
			view.SetVisible(playbackController.isPlayback);
		}

		private void OnNonPlayerControllerEnded()
		{
			view.SetVisible(false);
		}

		/// <summary>
		/// The skip is sent before the playback stops, so the turn state leaves for the skip state
		/// before anything reacts to the end of the playback.
		/// </summary>
		private void OnSkipClicked(InputDetectable inputDetectable)
		{
			view.SetVisible(false);
			skipReplaySignal.Dispatch();
			playbackController.CancelPlayback();
		}
	}
}
