/*
 * Starts the bundle chain, eight keyed or catalog data providers and the match data load all at
 * once, and counts their completion callbacks in one shared counter. The command is retained until
 * that counter reaches the total, then reports the analytics state and releases. The bundle path
 * is a chain: the bundleService callback counts one completion, initialises the updater, waits on
 * it, and only then initialises the texture library, whose callback counts the second. The
 * progress UI comes into play once a completion arrives after the delay, and is hidden on the
 * final completion.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RalveZa
{
////////////////////////////////////////////////////////////////////////
    public class LoadPrimaryGameDataCommand : strange.extensions.command.impl.Command
    {
        /// <summary>
        /// Lowest value passed to the progress bar, so an early step never shows an almost empty
        /// bar.
        /// </summary>
        public const float NETWORK_PROGRESS_INITIAL = 0.05f;
        /// <summary>
        /// Priority level handed to WaitForPriorityLevelCoroutine before the texture library may
        /// initialise.
        /// </summary>
        public const int REQUIRED_BUNDLE_PRIORITY = 99;

        /// <summary>
        /// The progress UI appears only if some completion arrives more than two seconds after
        /// Execute.
        /// </summary>
        protected const float DELAY_SECONDS = 2.0f;

        /// <summary>
        /// Shared by every completion callback: the two counts drive the release, execTime anchors
        /// the delay, and progressVisible records whether the UI must be updated and later hidden.
        /// </summary>
        protected int totalDataCompleteCount;
        protected int currentDataCompleteCount;
        protected float execTime;
        protected bool progressVisible;

        public LoadPrimaryGameDataCommand() : base()
		{
		}

        #region Properties
        [Inject]
        public IMessageService messageService { get; set; }

        [Inject]
		public IKeyedGameDataProvider<AchievementVO> achievementData {get; set;}

		[Inject]
		public IKeyedGameDataProvider<ExperienceVO> experienceData {get; set;}

		[Inject]
		public IKeyedGameDataProvider<FeatureUnlocksVO> unlocksData {get; set;}
		
		[Inject]
		public IUpgradeDataProvider upgradeData {get; set;}

		[Inject]
		public ICeoBayDataProvider ceoBayDataProvider {get; set;}

		[Inject]
		public IBundleService bundleService {get; set;}

		[Inject]
		public IBundleUpdaterService bundleUpdaterService {get; set;}

		[Inject]
		public IBundledTexturesLibrary bundledTexturesLibrary { get; set; }

		[Inject]
		public IGameDataProvider<CatalogVO<ProductVO>> productCatalogData {get; set;}

		[Inject]
		public IGameDataProvider<CatalogVO<TagVO>> tagCatalogData {get; set;}

		[Inject]
		public IGameDataProvider<UnitSortingVO> unitSortingData {get; set;}

		[Inject]
		public SendAppLoadAnalyticsSignal sendAppLoadAnalyticsSignal { get; set; }

		[Inject]
		public IMatchDataController matchDataController { get; set; }
		#endregion

		#region Public		
		public override void Execute()
		{
			Logger.Log("LoadPrimaryGameDataCommand");

			// Time.time is in seconds, so a load started at 10.0 shows progress only for
			// completions after 12.0.
			execTime = Time.time;
			// The eleven completions are bundleService, bundledTexturesLibrary, eight data providers
			// and one from matchDataController. The count assumes matchDataController reports
			// exactly once. If it reports a different number, Release fires early or never.
			totalDataCompleteCount = 11;

			sendAppLoadAnalyticsSignal.Dispatch(AppLoadAnalyticsState.DATA_DOWNLOAD_INIT);

			// The callback starts a coroutine instead of counting directly, so the texture library
			// waits for the updater.
			bundleService.Init(() => CoroutineUtil.StartCoroutine(BundleDataCompleteCoroutine()));
			achievementData.Init(GameDataType.FILE, (ok, status) => CheckCompleteStatus("achievementData", ok, status));
			ceoBayDataProvider.Init(GameDataType.FILE, (ok, status) => CheckCompleteStatus("ceoBayDataProvider", ok, status));
			experienceData.Init(GameDataType.FILE, (ok, status) => CheckCompleteStatus("experienceData", ok, status));
			unlocksData.Init(GameDataType.FILE, (ok, status) => CheckCompleteStatus("unlocksData", ok, status));
			productCatalogData.Init(GameDataType.FILE, (ok, status) => ProductCatalogDataComplete(ok, status));
			tagCatalogData.Init(GameDataType.FILE, (ok, status) => TagCatalogDataComplete(ok, status));
			unitSortingData.Init(GameDataType.FILE, (ok, status) => CheckCompleteStatus("unitSortingData", ok, status));
			// Unlike the other loads, this callback supplies its own data name.
			matchDataController.LoadLatestData((name, ok, status) => CheckCompleteStatus(name, ok, status));
			upgradeData.Init(GameDataType.FILE, (ok, status) => CheckCompleteStatus("upgradeData", ok, status));
			
			Retain();
		}
		#endregion

		#region Private
		private IEnumerator BundleDataCompleteCoroutine()
		{
			// Important!!!: BundleUpdaterService must exist and initialize before BundledTexturesLibrary uses it
			CheckCompleteStatus("bundleService", true, "ok");
			bundleUpdaterService.Init();
			// Waits until bundles of priority 99 are ready before the texture library initialises.
			yield return CoroutineUtil.StartCoroutine(bundleUpdaterService.WaitForPriorityLevelCoroutine(REQUIRED_BUNDLE_PRIORITY));
			bundledTexturesLibrary.Init(() => CheckCompleteStatus("bundledTexturesLibrary", true, "ok"));
		}

		private void ProductCatalogDataComplete(bool ok, string status)
		{
			// convert to keyed-items
			productCatalogData.GetData().keyedItems = productCatalogData.GetData().ToDictionary(i => i.id, i => i);
			CheckCompleteStatus("productCatalogData", ok, status);
		}

		private void TagCatalogDataComplete(bool ok, string status)
		{
			// convert to keyed-items
			tagCatalogData.GetData().keyedItems = tagCatalogData.GetData().ToDictionary(i => i.id, i => i);
			CheckCompleteStatus("tagCatalogData", ok, status);
		}

		private void CheckCompleteStatus(string dataName, bool ok, string status)
		{
			// Checked on every completion, so each late completion calls Initiated and Show again
			// before switching to Processing below.
			if (Time.time > execTime + DELAY_SECONDS)
			{
				progressVisible = true;
				messageService.SetNetworkProgressUIState(NetworkProgressUIState.Initiated);
				messageService.ShowNetworkProgressUI(null);
			}

			if (ok) Logger.Log("'" + dataName + "' Data Complete.", GameLoggerLevel.DATA_PROVIDER);
			else Logger.Error("Error loading '" + dataName + "': " + status);

			// Counted whether ok is true or false; a failure only changes the log line.
			currentDataCompleteCount++;

			if (progressVisible)
			{
				// Example: 3 of 10 done gives 0.3. If the total were 30, 1/30 ≈ 0.033 would be
				// shown as the 0.05 floor.
				var progress = (float)currentDataCompleteCount / (float)Mathf.Max(totalDataCompleteCount, 1);

				messageService.SetNetworkProgressUIState(NetworkProgressUIState.Processing);
				// Shows the name of whichever load finished most recently.
				messageService.SetNetworkProgressText("NETWORK_PROGRESS", dataName);
				messageService.UpdateNetworkProgressUI(progress < NETWORK_PROGRESS_INITIAL ? NETWORK_PROGRESS_INITIAL : progress);
			}

			// Release happens once the count reaches the total, whatever individual loads failed.
			if (currentDataCompleteCount >= totalDataCompleteCount)
			{
				Logger.Log("Primary Game Data Complete", GameLoggerLevel.DATA_PROVIDER);
				sendAppLoadAnalyticsSignal.Dispatch(AppLoadAnalyticsState.DATA_DOWNLOAD_COMPLETE);

				if (progressVisible)
				{
					// Reset so the hide calls run once, on the completion that reaches the total.
					progressVisible = false;
					messageService.SetNetworkProgressUIState(NetworkProgressUIState.Hidden);
					messageService.HideNetworkProgressUI();
				}

				Release();
			}
		}
		#endregion
    }
}
