/*
 * Registers the application's main dependency graph on a StrangeIoC MVCS context: services, data
 * providers, signals, mediators and signal-to-command chains. Bind must run once, after
 * construction, and a static flag turns every later call from any instance into a no-op.
 * MonoBehaviour services are created first as components, either on new children of a "services"
 * node under the context view or on the context view itself, and are then bound by instance. Plain
 * classes are bound by type and built by the injector on first request. Nearly all bindings are
 * marked CrossContext, so other contexts resolve the same singletons and dispatch the same signal
 * objects; OnRemove announces teardown through ContextRemovedSignal.
 */
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.command.impl;
using strange.extensions.command.api;
using strange.extensions.signal.impl;
using strange.extensions.injector.api;
using strange.extensions.implicitBind.api;
using RalveZa;
using RalveZa.BundlePipeline;
using RalveZa.TriggerSystem;

namespace RalveZa
{
	/// <summary>
	/// Holds the context to configure and the services node it creates. Each context can make its
	/// own instance, but only the first Bind call across all instances registers anything, because
	/// the guard flag is static.
	/// </summary>
	public class MainContextBinder
	{
		/// <summary>
		/// Context whose injection, mediation and command binders receive every binding. It is set
		/// once in the constructor and is also used by OnRemove.
		/// </summary>
		private MVCSContext context;
		/// <summary>
		/// Parent for the GameObjects made by CreateServiceInstanceOnGameObject. It stays null
		/// until Bind finds or creates the services node, so the helper must not be called before
		/// that point.
		/// </summary>
		private Transform servicesTransform;

		/// <summary>
		/// Only stores the context. No binding happens until Bind is called, so the context's
		/// binders get nothing from this class at construction time.
		/// </summary>
		public MainContextBinder (MVCSContext context)
		{
			this.context = context;
		}

		/// <summary>
		/// Static, so it is shared by every instance: once any binder has run Bind, each later Bind
		/// call returns immediately, even for a different context. Nothing in this class resets it.
		/// </summary>
		static bool mainContextBound = false;

		/// <summary>
		/// Registers everything in one pass. Order matters in a few places: the services node must
		/// exist before any service object is created, and MonoBehaviour services are instantiated
		/// here so they can be bound by instance. Type bindings only register a mapping, and the
		/// injector builds those objects later, on first request.
		/// </summary>
		public void Bind ()
		{
			
			// Example: two contexts each create a MainContextBinder and call Bind. The first call
			// sets the flag and registers everything. The second returns here, and its context
			// receives no bindings from this class.
			if (mainContextBound){
				// we are only allowed ONE main context (cause bindings would be lost if we would try to re-bind).
				return;
			}
			else{
				// we are creating the main context, nobody else is allowed to do that:
				mainContextBound = true;
			}

			// The explicit cast throws InvalidCastException if the context view is not a
			// GameObject. The same object is later bound under MAIN_CONTEXT_VIEW and receives
			// several service components directly.
			GameObject contextView = (GameObject) context.contextView;

			// let's look for "services" transform:
			servicesTransform = contextView.transform.FindChild("services");

			// FindChild looks only at direct children of the context view, so a services node
			// nested deeper is not found and a second one is created here.
			if (servicesTransform == null){
				// create the services node if it's not already created.
				servicesTransform = new GameObject ("services").transform;
				// Parenting to the context view means Unity destroys the services objects along
				// with it, which ties their lifetime to the main context.
				servicesTransform.parent = contextView.transform;
			}

			///// services must be created as fast as possible because something might try
			///// to access it really quick without allowing the blink of an eye.  

			//// the storage service needs to be created first ASAP because others might need it instantly when calling CreateInstance...
			IRuntimeBundleStorage bundleStorage = null;

			// it wasn't created right away then create now:
			if (bundleStorage == null){
				// Created before any binding so it already exists as a live component. It is only
				// registered with the injector later, under its fully qualified interface type.
				bundleStorage = CreateServiceInstanceOnGameObject<RuntimeBundleStorage> ("bundleStorage");
			}

			// The same binder object is registered under three names, so a consumer asking for any
			// of these names receives the main context's own injection binder. ToValue with
			// ToSingleton hands out that exact instance rather than constructing one.
			context.injectionBinder.Bind<ICrossContextInjectionBinder> ().ToValue (context.injectionBinder).ToName (GameSceneInjection.MAIN_INJECTION_BINDER).ToSingleton().CrossContext();
			context.injectionBinder.Bind<ICrossContextInjectionBinder> ().ToValue (context.injectionBinder).ToName (GameSceneInjection.INJECTION_BINDER).ToSingleton().CrossContext();
			context.injectionBinder.Bind<ICrossContextInjectionBinder> ().ToValue (context.injectionBinder).ToName (StateMachineInjection.INJECTION_BINDER).ToSingleton().CrossContext();
			// Exposes the root GameObject under a name, so other contexts can reach the main
			// context view without a scene lookup.
			context.injectionBinder.Bind<GameObject> ().ToValue (contextView).ToName (GameSceneInjection.MAIN_CONTEXT_VIEW).ToSingleton().CrossContext();
			// To<T>().ToSingleton() registers a type mapping: the injector creates one instance on
			// first request and reuses it afterwards. CrossContext makes that single instance
			// resolvable from other contexts too.
			context.injectionBinder.Bind<IUserModel>().To<UserModel>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IServerTimeService>().To<ServerTimeService>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IMatchSceneLock>().To<MatchSceneLock>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IResourceLoadingService<Texture>>().To<TextureLoadingService>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IAtlasReplacementService>().To<AtlasReplacementService>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IComponentFactory>().To<ComponentFactory>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IComponentEffectFactory>().To<ComponentEffectFactory>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IAttachmentFactory>().To<AttachmentFactory>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IComponentedUnitFactory>().To<ComponentedUnitFactory>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IManifestFileDataProvider>().To<ManifestFileDataProvider>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IGameDataProvider>().To<ConfigDataProvider>().ToSingleton().CrossContext();
			// Each type argument of a generic interface is a separate binding key.
			// IKeyedGameDataProvider<AchievementVO> and IKeyedGameDataProvider<GachaVO> therefore
			// resolve to different providers even though they share one interface.
			context.injectionBinder.Bind<IKeyedGameDataProvider<AchievementVO>>().To<AchievementDataProvider>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IKeyedGameDataProvider<GachaVO>>().To<GachaDataProvider>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IGameDataProvider<CatalogVO<ProductVO>>>().To<ProductCatalogDataProvider>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IGameDataProvider<CatalogVO<TagVO>>>().To<TagCatalogDataProvider>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<ITriggerDataProvider>().To<TriggerDataProvider>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IUpgradeDataProvider>().To<UpgradeDataProvider>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<ICeoBayDataProvider>().To<CeoBayDataProvider>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IKeyedGameDataProvider<ExperienceVO>>().To<ExperienceDataProvider>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IKeyedGameDataProvider<FeatureUnlocksVO>>().To<UnlocksDataProvider>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<ILocalizationDataProvider>().To<LocalizationDataProvider>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IMatchDataController>().To<MatchDataController>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IGameDataProvider<UnitSortingVO>>().To<UnitSortingDataProvider>().ToSingleton().CrossContext();

			// The same rule applies to the versioned providers: each VO type argument selects its
			// own provider class.
			context.injectionBinder.Bind<IVersionedKeyedGameDataProvider<ComponentVO>>().To<ComponentDataProvider>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IVersionedKeyedGameDataProvider<ComponentEffectVO>>().To<ComponentEffectDataProvider>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IVersionedKeyedGameDataProvider<LootVO>>().To<LootDataProvider>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IUnitDataProvider>().To<UnitDataProvider>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IAttachmentDataProvider>().To<AttachmentDataProvider>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<ICombatTableDataProvider>().To<CombatTableDataProvider>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IMovementCostDataProvider>().To<MovementCostDataProvider>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IVersionedKeyedGameDataProvider<TerrainVO>>().To<TerrainDataProvider>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IVersionedKeyedGameDataProvider<MapVO>>().To<MapDataProvider>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IVersionedKeyedGameDataProvider<MissionVO>>().To<MissionDataProvider>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IVersionedKeyedGameDataProvider<MatchSettingsVO>>().To<MatchSettingsDataProvider>().ToSingleton().CrossContext();
			// Here the string type argument is the key, so any request for
			// IVersionedKeyedGameDataProvider<string> receives MatchResultDataProvider.
			context.injectionBinder.Bind<IVersionedKeyedGameDataProvider<string>>().To<MatchResultDataProvider>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IVersionedKeyedGameDataProvider<MissionObjectiveVO>>().To<MissionObjectiveDataProvider>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IVersionedKeyedGameDataProvider<PvpMapVO>>().To<PvpMapDataProvider>().ToSingleton().CrossContext();
			// From here on the bindings mix type mappings with value bindings. Only the value
			// bindings are built at this point; the rest wait for their first request.
			context.injectionBinder.Bind<ICoroutineRunner>().To<CoroutineRunner>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IAudioService>().To<AudioService>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<INetworkService>().To<NetworkService>().ToSingleton().CrossContext();
			// These three are constructed right away with new and bound by value. Each instance
			// exists from Bind onward instead of being built on first request.
			context.injectionBinder.Bind<ITriggerIDService>().ToValue(new UITriggerIDService()).ToSingleton().CrossContext();
			context.injectionBinder.Bind<IUITutorialService>().ToValue(new UITutorialService()).ToSingleton().CrossContext();
			context.injectionBinder.Bind<IAnimationService>().ToValue(new UIAnimationService()).ToSingleton().CrossContext();
			context.injectionBinder.Bind<IShaderLibraryService>().To<ShaderLibraryService>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<INavigationService>().To<UINavigationService>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IInputService>().To<UniversalInputService>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IFriendsService> ().To<FriendsService> ().ToSingleton ().CrossContext ();
			context.injectionBinder.Bind<ILeaderboardService> ().To<LeaderboardService> ().ToSingleton ().CrossContext ();
			context.injectionBinder.Bind<IInventoryService> ().To<InventoryService> ().ToSingleton ().CrossContext ();
			context.injectionBinder.Bind<IProductService> ().To<ProductService> ().ToSingleton ().CrossContext ();
			context.injectionBinder.Bind<IPurchaseService> ().To<PurchaseService> ().ToSingleton ().CrossContext ();
			context.injectionBinder.Bind<IEntityUpgradeService> ().To<EntityUpgradeService> ().ToSingleton ().CrossContext ();
			context.injectionBinder.Bind<IUnitInventoryService> ().To<UnitInventoryService> ().ToSingleton ().CrossContext ();
			context.injectionBinder.Bind<ICraftingService> ().To<CraftingService> ().ToSingleton ().CrossContext ();
			context.injectionBinder.Bind<IMatchService> ().To<MatchService> ().ToSingleton ().CrossContext ();
			context.injectionBinder.Bind<IPlayerProfileService> ().To<PlayerProfileService> ().ToSingleton ().CrossContext ();
			context.injectionBinder.Bind<IIAPService> ().To<IAPService> ().ToSingleton ().CrossContext();
			context.injectionBinder.Bind<IObjectivesService> ().To<ObjectivesService> ().ToSingleton ().CrossContext ();
			context.injectionBinder.Bind<IRemoteNotificationService> ().To<RemoteNotificationService> ().ToSingleton ().CrossContext ();
			context.injectionBinder.Bind<INotificationService> ().To<NotificationService> ().ToSingleton ().CrossContext (); //IWC-2138
			context.injectionBinder.Bind<IRewardsService> ().To<RewardsService> ().ToSingleton ().CrossContext ();
			context.injectionBinder.Bind<IQuestService> ().To<QuestService> ().ToSingleton ().CrossContext ();
			context.injectionBinder.Bind<IMessagePortalService>().To<MessagePortalService>().ToSingleton ().CrossContext ();
			// There is no ToSingleton, so the injector builds a new serializer for each injection
			// point and consumers do not share one serializer object.
			context.injectionBinder.Bind<IPlayerCommandSerializer<string>>().To<StringPlayerCommandSerializer>().CrossContext();
			context.injectionBinder.Bind<IArmyLineSaveManager>().To<ArmyLineSaveManager>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IXPService>().To<XPService>().ToSingleton().CrossContext(); //IWC-2138
			context.injectionBinder.Bind<ICloudPlayerPrefsService>().To<CloudPlayerPrefsService>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IGraphicsOptionsService>().To<GraphicsOptionsService>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IActivateService>().To<ActivateService>().ToSingleton ().CrossContext(); 
			context.injectionBinder.Bind<IAcceleratorService>().To<AcceleratorService>().ToSingleton().CrossContext();//IWC-2138
			context.injectionBinder.Bind<IMatchPlayRewardService>().To<MatchPlayRewardService>().ToSingleton().CrossContext(); //IWC-2138

			// Binds the storage component created near the top of Bind. Because of ToValue, the
			// injector returns that component rather than constructing a new RuntimeBundleStorage.
			context.injectionBinder.Bind<RalveZa.BundlePipeline.IRuntimeBundleStorage> ().ToValue (bundleStorage).ToSingleton ().CrossContext ();

			// MonoBehaviour services cannot be built with new. The helper adds the component to a
			// fresh child of the services node, and the resulting instance is bound by value.
			BundleService bundleService = CreateServiceInstanceOnGameObject<BundleService> ("bundleService");
			context.injectionBinder.Bind<IBundleService>().ToValue(bundleService).ToSingleton().CrossContext();
			// This is a type binding, not a component: the library is built by the injector on
			// first request, and by then the bundle service above is already bound by value.
			context.injectionBinder.Bind<IBundledTexturesLibrary>().To<BundledTexturesLibrary>().ToSingleton().CrossContext();

			BundleUpdaterService bundleUpdaterService = CreateServiceInstanceOnGameObject<BundleUpdaterService> ("bundleUpdaterService");
			context.injectionBinder.Bind<IBundleUpdaterService>().ToValue(bundleUpdaterService).ToSingleton().CrossContext();

			// Unlike the helper-created services, this component and the next few are added
			// directly to the context view object. They share that one GameObject, and no child
			// object is made for them.
			ITapScreenService tapScreenService = contextView.AddComponent<TapScreenService>();
			context.injectionBinder.Bind<ITapScreenService>().ToValue(tapScreenService).ToSingleton().CrossContext();

			UnitPrefabService unitPrefabService = CreateServiceInstanceOnGameObject<UnitPrefabService>("unitPrefabService");
			// Overrides the zero world position set by the helper. Vector3.one * 9000 places the
			// object at (9000, 9000, 9000), and anything parented under it with a local position
			// inherits that offset.
			unitPrefabService.transform.position = Vector3.one * 9000;
			context.injectionBinder.Bind<IUnitPrefabService>().ToValue(unitPrefabService).ToSingleton().CrossContext();

			// GetComponent on the context view returns whichever of these components was added
			// first for a given type, but consumers should take them from the injector through the
			// interface bindings instead.
			ICurrentMatchService currentMatchService = contextView.AddComponent<CurrentMatchService>();
			context.injectionBinder.Bind<ICurrentMatchService>().ToValue(currentMatchService).ToSingleton().CrossContext();

			IOperationExecutor operationExecutor = contextView.AddComponent<BehaviorOperationExecutor>();
			context.injectionBinder.Bind<IOperationExecutor>().ToValue(operationExecutor).ToSingleton().CrossContext();

			IMessageService messageService = contextView.AddComponent<UIMessageService>();
			context.injectionBinder.Bind<IMessageService>().ToValue(messageService).ToSingleton().CrossContext();

			IBadgesService badgesService = contextView.AddComponent<UIBadgesService>();
			context.injectionBinder.Bind<IBadgesService>().ToValue(badgesService).ToSingleton().CrossContext();

			IPauseDetectionService pauseDetectionService = contextView.AddComponent<PauseDetectionService>();
			context.injectionBinder.Bind<IPauseDetectionService>().ToValue(pauseDetectionService).ToSingleton().CrossContext();

			// The analytics service and the three network services below each add one more
			// component to the context view.
			IAnalyticsService analyticsService = contextView.AddComponent<AnalyticsService>();
			context.injectionBinder.Bind<IAnalyticsService>().ToValue(analyticsService).ToSingleton().CrossContext();
		
			IAnalysticNetworkService turboAnalytics = contextView.AddComponent<TurboAnalysticNetworkService>();
			// Three implementations share one interface, so each is registered under its own enum
			// name. An injection point must request the matching name to get a given one; an
			// unnamed request does not match these bindings.
			context.injectionBinder.Bind<IAnalysticNetworkService>().ToValue(turboAnalytics).ToName(EAnalysticNetworkService.Turbo).ToSingleton().CrossContext();

			IAnalysticNetworkService adjustAnalytics = contextView.AddComponent<AdjustAnalyticNetworkService>();
			context.injectionBinder.Bind<IAnalysticNetworkService>().ToValue(adjustAnalytics).ToName(EAnalysticNetworkService.Adjust).ToSingleton().CrossContext();

			IAnalysticNetworkService chartboostAnalytics = contextView.AddComponent<ChartboostAnalyticNetworkService>();
			context.injectionBinder.Bind<IAnalysticNetworkService>().ToValue(chartboostAnalytics).ToName(EAnalysticNetworkService.Chartboost).ToSingleton().CrossContext();

			// The trigger service is a cross-context singleton. The loader and creators below have
			// no ToSingleton, so each injection gets a fresh object.
			context.injectionBinder.Bind<RalveZa.TriggerSystem.ITriggerService>().To<RalveZa.TriggerSystem.Impl.TriggerService>().ToSingleton().CrossContext();

			// Trigger system dependencies
			context.injectionBinder.Bind<RalveZa.TriggerSystem.ITriggerDataLoader>().To<RalveZa.TriggerSystem.Serialization.Impl.TriggerDataLoader>().CrossContext();
			// Each creator is bound separately, so a consumer that asks for one creator interface
			// gets only that implementation, newly built.
			context.injectionBinder.Bind<RalveZa.TriggerSystem.Serialization.ITriggerActionCreator>().To<RalveZa.TriggerSystem.Serialization.Impl.TriggerActionCreator>().CrossContext();
			context.injectionBinder.Bind<RalveZa.TriggerSystem.Serialization.ITriggerEventCreator>().To<RalveZa.TriggerSystem.Serialization.Impl.TriggerEventCreator>().CrossContext();
			context.injectionBinder.Bind<RalveZa.TriggerSystem.Serialization.ITriggerValueCreator>().To<RalveZa.TriggerSystem.Serialization.Impl.TriggerValueCreator>().CrossContext();

			// Mediation (views using Mediator acting as an intermediator between Model and Service)
			context.mediationBinder.Bind<LoginLandingView>().To<LoginLandingMediator>();
			// Mediation bindings carry no CrossContext. When a view of the bound type registers
			// with this context, the context creates the paired mediator for it.
			context.mediationBinder.Bind<FacebookButtonView>().To<FacebookButtonMediator>();

			//Signals
			context.injectionBinder.Bind<StartFtueSignal>().ToSingleton().CrossContext();
			// Signals are bound as cross-context singletons so every context injects the same
			// signal object. A listener added in one context therefore hears a dispatch made in
			// another.
			context.injectionBinder.Bind<BundleServiceReadySignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<BundleManifestReloadedSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<PurchaseButtonEnabledSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<TutorialResetViewSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<ContextRemovedSignal>().ToSingleton().CrossContext();
			// This one is not marked CrossContext, so the signal lives only in this context's
			// binder and is not shared with other contexts.
			context.injectionBinder.Bind<PropertyChangeSignal>().ToSingleton(); // same jurisdiction as hud panel
			context.injectionBinder.Bind<SetHudVisibleStateSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<HudEnabledStateChangeSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<MatchOperationSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<ReceivedInventorySignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<ReceivedCraftingResponseSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<SceneLoadedSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<ClickedOutsidePlayAreaSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<PlayerTurnEndedSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<EnterCampaignButtonPressedSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<LoadMatchSceneBeginSignal>().ToSingleton().CrossContext(); // for MatchCoreContext
			context.injectionBinder.Bind<InitMatchStateSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<GoToCampaignSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<GoToBattlesMenuSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<GoToDailyQuestSignal> ().ToSingleton ().CrossContext ();
			context.injectionBinder.Bind<GoToHQMenuSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<GoBackButtonSignal>().ToSingleton().CrossContext();
			// GoToUISceneSignal is also mapped to LoadInitialScreenCommand further down, so
			// dispatching this shared instance from any context runs that command.
			context.injectionBinder.Bind<GoToUISceneSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<ShopPlusButtonEnabledSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<ViewBackButtonActivationSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<GoToGarageSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind < GoToFTUESignal >().ToSingleton().CrossContext();
			context.injectionBinder.Bind<TogglePauseMenuSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<ShowResultsScreenSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<ShowResultsScreenWithRewardsSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<OnGachaRewardsSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<HideResultsScreenSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<ExitResultsScreenButtonSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<PopulateResultsScreenSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<PopulateResultsScreenMatchRewardsSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<ShowMatchStatsScreenSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<HideMatchStatsScreenSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<PopulateMatchStatsScreenSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<NotificationServiceSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<ShowMoreInfoUnitSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<ShowMoreInfoTerrainSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<HideMoreInfoSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<SetUnitMoreInfoSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<SetTerrainMoreInfoSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<UIOverlayDismissedSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<HideLoadingScreenSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<MatchSceneFullyLoadedSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<AchievementOperationSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<AchievementRetrievalDoneSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<ClaimAchievementResponseSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<AchievementRefreshUISignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<QuickBattleCellSelected>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<ReceivedPlayerProfileResponseSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<UIBadgesSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<PurchaseCompleteSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<InventoryUpdatedSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<ShowOpponentChatSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<SetDaySignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<CeoBaysUpdatedSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<ObjectiveProgressUpdatedSignal>().ToSingleton().CrossContext();

			// LoginSuccessSignal and LoginFailSignal also get one-shot command chains at the end
			// of Bind. Because they are bound here as cross-context singletons, a dispatch from
			// any context reaches those chains.
			context.injectionBinder.Bind<LoginSuccessSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<LoginFailSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<LoginProcessSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<AssociateLoginCompleteSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<FacebookLoginChangeSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<BackButtonVisiblitySignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<BackButtonSetLabelKeySignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<BackButtonClickedSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<QuitRequestSignal>().ToSingleton().CrossContext();

			context.injectionBinder.Bind<SetUserProfileVisibilitySignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<SetUserProfileCurrencyFilteringSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<SetUserProfileCurrencyToCurrentValue>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<UserProfileCurrencyWasUpdatedSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<CloudDataReceivedSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<CloudDataChangedSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<HqPresentedSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<UserNameViewPresetnedSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<UINavigationReadySignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<UpdateBalanceFromServerSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<UpdateAcceleratorSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<UpdateBoostTimerSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<BuyAcceleratorSignal>().ToSingleton().CrossContext();

			// PurchaseSignal is also mapped to a pooled PurchaseCommand below, so each dispatch of
			// this shared signal runs that command.
			context.injectionBinder.Bind<PurchaseSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<ShowRewardScreenSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<UnitUpgradeRequestedSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<UnitUpgradedSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<UnitSkinButtonClickedSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<UnitInventorySkinEquippedSignal>().ToSingleton().CrossContext();

			// Each blackboard type argument gives a separate singleton state machine. The three
			// auth flows keep independent state even though they use the same GameStateMachine
			// class.
			context.injectionBinder.Bind<IStateMachine<TurboAuthBlackboard>>().To<GameStateMachine<TurboAuthBlackboard>> ().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IStateMachine<PlatformAuthBlackboard>>().To<GameStateMachine<PlatformAuthBlackboard>> ().ToSingleton().CrossContext();
			context.injectionBinder.Bind<IStateMachine<FacebookAuthBlackboard>>().To<GameStateMachine<FacebookAuthBlackboard>> ().ToSingleton().CrossContext();
			context.injectionBinder.Bind<TriggerTutorialSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<TriggerTutorialCEOGarageSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<TriggerTutorialUnitInventorySignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<UINavigationSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<UINavigationInfoSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<UINavigationPresentableStateChangeSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<UITriggerSignal>().ToSingleton().CrossContext();
			context.injectionBinder.Bind<UITriggerPressedSignal>().ToSingleton().CrossContext();

			context.injectionBinder.Bind<DailyQuestOperationSignal> ().ToSingleton ().CrossContext ();
			context.injectionBinder.Bind<DailyQuestRetrievalDoneSignal> ().ToSingleton ().CrossContext ();
			context.injectionBinder.Bind<ClaimDailyQuestsResponseSignal> ().ToSingleton ().CrossContext ();
			context.injectionBinder.Bind<DailyQuestRefreshUISignal> ().ToSingleton ().CrossContext ();

			context.injectionBinder.Bind<UpdateExperienceProgressSignal> ().ToSingleton ().CrossContext ();
			context.injectionBinder.Bind<UpdateLevelProgressSignal> ().ToSingleton ().CrossContext ();

			//Commands
			context.commandBinder.Bind<LoadSceneSignal>().To<LoadSceneCommand>();
			// A mapping with neither InSequence nor Once runs its single command on every dispatch
			// of the signal, for as long as the context exists.
			context.commandBinder.Bind<LoadSceneAdditiveSignal>().To<LoadSceneAdditiveCommand>();
			context.commandBinder.Bind<GarageToggleSceneVisibilitySignal>().To<ToggleGarageVisibilityCommand>();
			context.commandBinder.Bind<AddCoreCamerasSignal>().To<AddCoreCamerasCommand>();
			context.commandBinder.Bind<AddFpsSignal>().To<AddFpsCommand>();
			context.commandBinder.Bind<CompleteFtueSignal>().To<CompleteFtueCommand>();
			// Mapping a signal to a command makes the command binder listen on the signal's
			// injected instance. GoToUISceneSignal was already bound as a cross-context singleton,
			// so dispatches from any context trigger this command.
			context.commandBinder.Bind<GoToUISceneSignal>().To<LoadInitialScreenCommand>();
			context.commandBinder.Bind<LoginSignal>().To<LoginCommand>();
			context.commandBinder.Bind<RegisterDeviceSignal>().To<RegisterDeviceCommand>();
			context.commandBinder.Bind<PresentNotificationsSignal>().To<PresentNotificationsCommand>();

			context.commandBinder.Bind<UpdateBalanceSignal>().To<UpdateBalanceCommand>();
			// These three signals were also bound as cross-context singletons earlier in Bind, so
			// their commands run whichever context dispatches them.
			context.commandBinder.Bind<UpdateAcceleratorSignal>().To<UpdateAcceleratorCommand>();
			context.commandBinder.Bind<BuyAcceleratorSignal>().To<BuyAcceleratorCommand>();
			context.commandBinder.Bind<UpdateBalanceFromServerSignal>().To<UpdateBalanceFromServerCommand>();
			context.commandBinder.Bind<UpdateExperienceDataSignal>().To<UpdateExperienceCommand>();
			context.commandBinder.Bind<UpdateExperienceVisualSignal>().To<UpdateExperienceVisualCommand>();

			// Pooled keeps finished PurchaseCommand objects for reuse instead of creating one per
			// dispatch. Any field a run sets is still there on the next run unless the command
			// resets it.
			context.commandBinder.Bind<PurchaseSignal>().To<PurchaseCommand> ().Pooled();
			context.commandBinder.Bind<StartPingSignal>().To<StartPingCommand>();
			context.commandBinder.Bind<SendRecoveredCrashInfoSignal>().To<SendRecoveredCrashInfoCommand>();
			context.commandBinder.Bind<SendInstallInfoSignal>().To<SendInstallInfoCommand>();
			context.commandBinder.Bind<SendAppLoadAnalyticsSignal>().To<SendAppLoadAnalyticsCommand>();
			context.commandBinder.Bind<SendMatchLoadAnalyticsSignal>().To<SendMatchLoadAnalyticsCommand>();
			context.commandBinder.Bind<MatchOperationSignal>().To<MatchOperationCommand>();
			context.commandBinder.Bind<InitIAPSignal>().To<InitIAPCommand>();
			context.commandBinder.Bind<GrantUnlockAcknowledgementItemSignal>().To<GrantUnlockAcknowledgementItemCommand>();
			context.commandBinder.Bind<SaveUserNameItemSignal>().To<SaveUserNameItemCommand>();
			context.commandBinder.Bind<PauseSignal>().To<PauseApplicationCommand>();

			// startup sequence:
			context.commandBinder.Bind<StartSignal>().To<LoadLogoCommand>()
				.To<LoadManifestsCommand>()
				.To<LoadConfigDataCommand>()
				.To<StartAntiCheatToolkitCommand>()
				.To<StartCudlrCommand>()
				.To<StartHockeyAppCommand>()
				.To<StartAdjustCommand>()
				.To<StartChartboostCommand>()
				.To<StartAppCommand>()
				.To<StartCoreCommand>()
				.To<LoadDataManifestCommand>()
				.To<LoadLocalizationDataCommand> ()
				.To<LoadGameIntroCommand>()
				.To<DownloadObbCommand>()
				.To<LoadPrimaryGameDataCommand>()
				.To<ReplaceAllAtlasesCommand>()
				.To<LoadGlobalTriggersCommand>()
				.To<StartMainServicesCommand>()
				.To<StartHelpshiftCommand>()
				.To<InitAuthCommand>()
				.Once().InSequence();

			// InSequence runs each command only after the previous one finishes; a command that
			// calls Retain holds the chain until it calls Release. Once removes the binding after
			// it fires. Example: the first LoginSuccessSignal dispatch runs PostLogin,
			// LoadUserData, LoadUIScene, then LoadInitialScreen, and a second dispatch runs none
			// of them. The StartSignal chain above follows the same rules.
			context.commandBinder.Bind<LoginSuccessSignal>().To<PostLoginCommand>()
				.To<LoadUserDataCommand>()
				.To<LoadUISceneCommand>()
				.To<LoadInitialScreenCommand>()
				.Once().InSequence();

			// This is a separate one-shot binding. A first login failure runs
			// LoadInitialScreenCommand once without consuming the success chain, so a later
			// LoginSuccessSignal still runs all four of its commands.
			context.commandBinder.Bind<LoginFailSignal>().To<LoadInitialScreenCommand>()
				.Once().InSequence();
		}

		/// <summary>
		/// Needs servicesTransform, so it is only valid after Bind has set that field. If called
		/// earlier, the parent is null and the object lands at the scene root.
		/// </summary>
		private T CreateServiceInstanceOnGameObject<T> (string gameObjectName) where T : MonoBehaviour
		{
			GameObject serviceGameObject = new GameObject (gameObjectName);
			serviceGameObject.transform.parent = servicesTransform;
			// Set after parenting, so this is a world position: the object sits at the origin
			// whatever the services node's transform is.
			serviceGameObject.transform.position = Vector3.zero;

			// The component is returned typed as T, so callers can bind it by value and also
			// adjust its transform, as the unit prefab service does.
			T mono = serviceGameObject.AddComponent<T> ();

			return mono;
		}

		/// <summary>
		/// Called when the context is torn down. It resolves the cross-context ContextRemovedSignal
		/// singleton from this context's binder and dispatches it with the context, so listeners in
		/// any context learn which context is going away.
		/// </summary>
		public void OnRemove ()
		{
			ContextRemovedSignal s = context.injectionBinder.GetInstance<ContextRemovedSignal> ();
			s.Dispatch (context);
		}
	}
}
