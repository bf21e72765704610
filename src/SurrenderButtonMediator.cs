namespace RalveZa
{
	/// <summary>
	/// Asks the player to confirm, then surrenders the match: a game over command naming the
	/// opponent as winner, with the surrender reason, is played and stored. The game over flow
	/// then completes the match on the server through the match service as a surrender.
	/// </summary>
	public class SurrenderButtonMediator : ListenerMediator
	{
		[Inject]
		public SurrenderButtonView view { get; set; }

		[Inject]
		public IMessageService messageService { get; set; }

		[Inject]
		public IPlayerCommandService playerCommandService { get; set; }

		[Inject]
		public IMatchPlayers matchPlayers { get; set; }

		[Inject]
		public IMatchSceneLock matchSceneLock { get; set; }

		protected override void RegisterListeners()
		{
			base.RegisterListeners();
			RegisterListener<InputDetectable>(view.inputDetectable.inputClickSignal, OnSurrenderClicked);
		}

		private void OnSurrenderClicked(InputDetectable inputDetectable)
		{
			messageService.ShowDialog("SURRENDER", "SURRENDER_CONFIRM", OnConfirmClosed, DialogType.YesNo);
		}

		private void OnConfirmClosed(DialogResult result)
		{
			if (result == DialogResult.Yes)
			{
				Surrender();
			}
		}

		/// <summary>
		/// Ignored while the match scene is being unloaded, when there is no match left to end.
		/// </summary>
		private void Surrender()
		{
			if (matchSceneLock.isMatchSceneQueuedForUnload)
			{
				return;
			}

			PlayerStateModel localPlayer = matchPlayers.localPlayer;
			PlayerStateModel winner = matchPlayers.GetOpponent(localPlayer);
			GameOverPlayerCommand command = playerCommandService.CreatePlayerCommand<GameOverPlayerCommand>();
			command.Init(winner.id, GameOverReason.Surrender);
			view.SetVisible(false);
			playerCommandService.ExecuteAndStore(command, null);
		}
	}
}
