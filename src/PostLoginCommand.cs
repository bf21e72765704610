/*
 * Runs the setup that follows a successful login, using the injected login response. It fills the
 * inventory cache with the response's items and sets the server time from it. It also dispatches
 * signals for device registration, install info, pinging, crash info, IAP initialization, the
 * acknowledgement item and the user name item. It initializes the army line save manager and the
 * quest, message portal and XP services, and requests all leaderboards. The work happens
 * synchronously in Execute and the command never retains, so it ends as soon as all of these calls
 * return.
 */
using strange.extensions.command.impl;

namespace RalveZa
{
	public class PostLoginCommand : Command
	{
		[Inject]
		public LoginResponseVO loginResponseVO { get; set; }

		[Inject]
		public RegisterDeviceSignal registerDeviceSignal { get; set; }

		[Inject]
		public StartPingSignal startPingSignal { get; set; }

		[Inject]
		public SendRecoveredCrashInfoSignal sendRecoveredCrashInfoSignal { get; set; }

		[Inject]
		public SendInstallInfoSignal sendInstallInfoSignal { get; set; }

		[Inject]
		public IInventoryService inventoryService { get; set; }
		
		[Inject]
		public IQuestService questService { get; set; }
		
		[Inject]
		public IMessagePortalService messagePortalService { get; set; }

		[Inject]
		public IArmyLineSaveManager armyLineSaveManager { get; set; }

		[Inject]
		public InitIAPSignal initIAPSignal { get; set; }

		[Inject]
		public GrantUnlockAcknowledgementItemSignal grantUnlockAcknowledgementItemSignal { get; set; }
		
		[Inject]
		public SaveUserNameItemSignal saveUserNameItemSignal { get; set; }

		[Inject]
		public IComponentedUnitFactory componentedUnitFactory { get; set; }

		[Inject]
		public IGameDataProvider<CatalogVO<ProductVO>> productCatalogData { get; set; }

		[Inject]
		public IServerTimeService serverTimeService { get; set; }

		[Inject]
		public ILeaderboardService leaderboardService { get; set; }

		[Inject]
		public IXPService xpService { get; set; }

		public override void Execute()
		{
			// The items are cached first, so anything dispatched below that reads the inventory,
			// such as a check for an existing acknowledgement item, sees what the login returned.
			inventoryService.AddItemsToCache (loginResponseVO.items);
			registerDeviceSignal.Dispatch ();
			sendInstallInfoSignal.Dispatch ();
			startPingSignal.Dispatch ();
			sendRecoveredCrashInfoSignal.Dispatch ();
			// The server time is taken from the login response before the services below are
			// initialized.
			serverTimeService.SetServerTime (loginResponseVO.server_time);

			armyLineSaveManager.Init ();
			initIAPSignal.Dispatch();
			grantUnlockAcknowledgementItemSignal.Dispatch();
			saveUserNameItemSignal.Dispatch();
			questService.Init();
			messagePortalService.Init();
			xpService.Init();
			// The leaderboard request is made with a null argument, and nothing here waits for its
			// result.
			leaderboardService.GetAllLeaderboards(null);
		}
	}
}
