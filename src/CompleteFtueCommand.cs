/*
 * Ends the first-time experience by unloading the current match. Unless forceFtue is set, it first
 * asks the network service to create one item tagged "keycard" plus the FTUE tag, and retains
 * until the response arrives. On success it unloads and releases; on failure it shows an error and
 * fails. With forceFtue set, it unloads at once and no item is created.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;

namespace RalveZa
{
	public class CompleteFtueCommand : Command
	{
		[Inject]
		public INetworkService networkService { get; set; }

		[Inject]
		public IMessageService messageService { get; set; }

		[Inject]
		public LoadSceneSignal loadSceneSignal { get; set; }

		[Inject]
		public LoadSceneAdditiveSignal loadSceneAdditiveSignal { get; set; }
		
		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }

		public override void Execute()
		{
			if (!GameProperties.forceFtue)
			{
				CreateItemRequestVO request = new CreateItemRequestVO(new List<string>() { "keycard", Ftue.ftueKeycardTag }, 1, string.Empty);

				request.onSuccess = delegate(ItemResponseVO response) {

					LoadHQ ();
					this.Release();

				};

				request.onFailure = delegate(ItemResponseVO response) {
					// On failure the match is never unloaded; the command ends through Fail
					// instead.
					messageService.ShowError("Could not complete network call: " + response.error, true);
					this.Fail();
				};

				networkService.ExecuteRequest<ItemResponseVO>(request);

				this.Retain();
			}
			else
			{
				LoadHQ();
			}
		}
		
		private void LoadHQ()
		{
			currentMatchService.UnloadCurrentMatch(true);
		}
	}
}
