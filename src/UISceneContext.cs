/*
 * StrangeIoC context for the persistent UI scene. addCoreComponents replaces the default command
 * binder with a SignalCommandBinder. mapBindings then registers services taken from the
 * UISceneRoot, view-to-mediator pairs, named injection binders, singleton signals and
 * signal-to-command mappings. Launch runs after the bindings and dispatches StartSignal, which
 * loads garage assets and then starts the UI scene, only once. On removal the context dispatches
 * ContextRemovedSignal with itself.
 */
using UnityEngine;

using strange.extensions.context.impl;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.injector.api;
using strange.extensions.signal.impl;
using strange.framework.api;


namespace RalveZa
{
  public class UISceneContext : MVCSContext
  {
    private UISceneRoot uiSceneRoot;

    public UISceneContext() : base() { }

    public UISceneContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup) 
    {
      // mapBindings reads services from this field, so it must be set before context.Start() runs
      // the bindings; as yields null when the view is not a UISceneRoot, and mapBindings would
      // then throw when it reads those services.
      this.uiSceneRoot = view as UISceneRoot;
    }

    public override void Launch()
    {
      // base.Launch runs first, so every binding made in mapBindings exists before StartSignal
      // goes out.
      base.Launch();

#pragma warning disable 0618
      var startSignal = this.injectionBinder.GetInstance<StartSignal>();
#pragma warning restore 0618
      // Runs the sequence bound to StartSignal in mapBindings: LoadGarageAssetsCommand, then
      // StartUISceneCommand.
      startSignal.Dispatch();
    }

    protected override void addCoreComponents()
    {
      base.addCoreComponents();

      //Main bindings
      injectionBinder.Unbind<ICommandBinder>();
      injectionBinder.Bind<ICommandBinder>().To<SignalCommandBinder>().ToSingleton();
    }

    protected override void mapBindings()
    {
      // Main helper bindings
      // Cross Context Bindings Class
      var bindings = new MainContextBinder(this);
      // MainContextBinder receives this context and runs its Bind step before any binding below.
      bindings.Bind();

      // Easily Accessible Reference Variables
      var contextObjectRef = (GameObject) contextView;

      // Services come from inspector fields on the UISceneRoot, and ToValue binds those exact
      // instances. IPlayerColorService stays local to this context, while the next three are
      // CrossContext so other contexts can inject the same instances.
      injectionBinder.Bind<IPlayerColorService>().ToValue(uiSceneRoot.playerColorService).ToSingleton();
      injectionBinder.Bind<IScreenBlurService>().ToValue(uiSceneRoot.screenBlurService).ToSingleton().CrossContext();
      injectionBinder.Bind<ITravelTrailsService>().ToValue(uiSceneRoot.travelTrailsService).ToSingleton().CrossContext();
      injectionBinder.Bind<IFadeToBlackService>().ToValue(uiSceneRoot.fadeToBlackService).ToSingleton().CrossContext();

      // View //-> Mediator Binding
      mediationBinder.Bind<LoadingScreenView>().To<LoadingScreenMediator>();
      mediationBinder.Bind<UISceneView>().To<UISceneMediator>();
      mediationBinder.Bind<AchievementsView>().To<AchievementsMediator>();
      mediationBinder.Bind<LevelUpView>().To<LevelUpMediator>();
      mediationBinder.Bind<DailyQuestMenuView>().To<DailyQuestMenuMediator>();
      mediationBinder.Bind<MessagePortalView>().To<MessagePortalMediator>();
      mediationBinder.Bind<DailyQuestMenuButtonView>().To<DailyQuestMenuButtonMediator>();
      mediationBinder.Bind<LeaderboardView>().To<LeaderboardMediator>();
      mediationBinder.Bind<DailyLoginRewardView>().To<DailyLoginRewardMediator>();
      mediationBinder.Bind<DailyLoginRewardButtonView>().To<DailyLoginRewardButtonMediator>();
      mediationBinder.Bind<MultipleRewardsView>().To<MultipleRewardsMediator>();
      mediationBinder.Bind<PveMapMultipleRewardsView>().To<PveMapMultipleRewardsMediator>();
      mediationBinder.Bind<HomeMenuView>().To<HomeMenuMediator>();
      mediationBinder.Bind<GameSettingsView>().To<GameSettingsMediator>();
      mediationBinder.Bind<PveMapNodeView>().To<PveMapNodeMediator>();
      mediationBinder.Bind<ResultsScreenView>().To<ResultsScreenMediator>();
      mediationBinder.Bind<MatchStatsView>().To<MatchStatsMediator>();
      mediationBinder.Bind<CeoDeployInfoPanelView>().To<CeoDeployInfoPanelMediator>();
      mediationBinder.Bind<GarageSceneView>().To<GarageSceneMediator>();
      mediationBinder.Bind<GarageSceneInputView>().To<GarageSceneInputMediator>();
      mediationBinder.Bind<GarageSceneTurntableView>().To<GarageSceneTurntableMediator>();
      mediationBinder.Bind<GarageInteractiveCameraControllerView>().To<GarageInteractiveCameraControllerMediator>();
      mediationBinder.Bind<LockedButtonView>().To<LockedButtonMediator>();
      mediationBinder.Bind<CreateUserNameView>().To<CreateUserNameMediator>();
      mediationBinder.Bind<FtueIntroView>().To<FtueIntroMediator>();
      mediationBinder.Bind<FacebookButtonView>().To<FacebookButtonMediator>();
      mediationBinder.Bind<BoostRewardButtonView>().To<BoostRewardButtonMediator>();
      mediationBinder.Bind<ShopMenuView>().To<ShopMenuMediator>();
      mediationBinder.Bind<ShopFeaturedCollapsibleTableController>().To<ShopFeaturedCollapsibleTableControllerMediator>();
      mediationBinder.Bind<ShopCurrencyTableController>().To<ShopCurrencyTableControllerMediator>();
      mediationBinder.Bind<ShopBoostTableController>().To<ShopBoostTableControllerMediator>();
      mediationBinder.Bind<ShopGachaView>().To<ShopGachaMediator>();
      mediationBinder.Bind<ShopFeaturedItemView>().To<ShopFeaturedItemMediator>();
      mediationBinder.Bind<AchievementsNewTableController>().To<AchievementsNewTableControllerMediator>();
      mediationBinder.Bind<AchievementsClaimedTableController>().To<AchievementsClaimedTableControllerMediator>();
      mediationBinder.Bind<BattleListView>().To<BattleListMediator>();
      mediationBinder.Bind<BattlesMenuView>().To<BattlesMenuMediator>();
      mediationBinder.Bind<FriendsListView>().To<FriendsListMediator>();
      mediationBinder.Bind<FeatureLockView>().To<FeatureLockMediator>();
      mediationBinder.Bind<InvasionView>().To<InvasionMediator>();
      mediationBinder.Bind<InvasionListView>().To<InvasionListMediator>();
      mediationBinder.Bind<InvasionMenuView>().To<InvasionMenuMediator>();
      mediationBinder.Bind<MapListView>().To<MapListMediator>();
      mediationBinder.Bind<BattleCreationView>().To<BattleCreationMediator>();
      mediationBinder.Bind<MatchOptionsView>().To<MatchOptionsMediator>();
      mediationBinder.Bind<InfoBarView>().To<InfoBarMediator>();
      //V2 Garage
      mediationBinder.Bind<HQButtonView_OLD>().To<HQButtonMediator_OLD>();
      mediationBinder.Bind<UnitDirectoryMenuView>().To<UnitDirectoryMenuMediator>();
      mediationBinder.Bind<DravavikUpgradesMenuView>().To<DravavikUpgradesMenuMediator>();
      mediationBinder.Bind<UnitUpgradesMenuView>().To<UnitUpgradesMenuMediator>();
      mediationBinder.Bind<UnitUpgradesCorpBarView>().To<UnitUpgradesCorpBarMediator>();
      mediationBinder.Bind<UnitUpgradeEffectSequenceView>().To<UnitUpgradeEffectSequenceMediator>();
      mediationBinder.Bind<DravavikUpgradeEffectSequenceView>().To<DravavikUpgradeEffectSequenceMediator>();
      mediationBinder.Bind<UnitUpgradesUnitContainerView>().To<UnitUpgradesUnitContainerMediator>();
      mediationBinder.Bind<UnitMoreInfoButtonView>().To<UnitMoreInfoButtonMediator>();
      mediationBinder.Bind<UnitTabButtonView>().To<UnitTabButtonMediator>();
      mediationBinder.Bind<UserProfileView>().To<UserProfileMediator>();
      mediationBinder.Bind<ShopButtonView>().To<ShopButtonMediator>();
      mediationBinder.Bind<BoostTimerView>().To<BoostTimerMediator>();
      mediationBinder.Bind<UnitSkinInfoView>().To<UnitSkinInfoMediator>();
      mediationBinder.Bind<UnitMoreInfoView>().To<UnitMoreInfoMediator>();
      mediationBinder.Bind<UnitSkinPurchaseButtonView>().To<UnitSkinPurchaseButtonMediator>();
      
      mediationBinder.Bind<UnitInfoPanelView_OLD>().To<UnitInfoPanelUIMediator_OLD>();

      // Injections
      injectionBinder.Bind<ICrossContextInjectionBinder>().ToValue(injectionBinder)
                     .ToName(GameSceneInjection.UI_INJECTION_BINDER).ToSingleton();

      injectionBinder.Bind<ICrossContextInjectionBinder>().ToValue(injectionBinder)
                     .ToName(GameSceneInjection.INJECTION_BINDER).ToSingleton();

      injectionBinder.Bind<ICrossContextInjectionBinder>().ToValue(injectionBinder)
                     .ToName(StateMachineInjection.INJECTION_BINDER).ToSingleton();

      // A named binding, so injectees can ask for this context's GameObject by that name.
      injectionBinder.Bind<GameObject>().ToValue(contextObjectRef).ToName(GameSceneInjection.UI_CONTEXT_VIEW).ToSingleton();
      // No ToSingleton here, so each injection of the state machine interface gets a new
      // GameStateMachine instance.
      injectionBinder.Bind<IStateMachine<PveMapNodeBlackboard>>().To<GameStateMachine<PveMapNodeBlackboard>>();

      // Signals are singletons so every dispatcher and listener in this context shares one
      // instance; without ToSingleton each injectee would get its own signal, and listeners would
      // never hear another class's dispatches.
      injectionBinder.Bind<GoFromLoadingSignal>().ToSingleton();
      injectionBinder.Bind<MatchOptionsUpdatedSignal>().ToSingleton();
      injectionBinder.Bind<MatchObjectiveUpdatedSignal>().ToSingleton();
      injectionBinder.Bind<UnitConfigSelectedSignal>().ToSingleton();
      injectionBinder.Bind<ShowMatchesSignal>().ToSingleton();
      injectionBinder.Bind<CustomMatchSelectedSignal>().ToSingleton();
      injectionBinder.Bind<AccessoryMatchCellButtonSignal>().ToSingleton();
      injectionBinder.Bind<PullToRefreshStartedSignal>().ToSingleton();
      injectionBinder.Bind<PvpPlayerConfigSignal>().ToSingleton();
      injectionBinder.Bind<MultipleRewardsOpenGachaSignal>().ToSingleton();
      injectionBinder.Bind<HandleGachaRewardsSignal>().ToSingleton();
      injectionBinder.Bind<ShowMultipleRewardsAddItemSignal>().ToSingleton();
      injectionBinder.Bind<ShowMultipleRewardsAddItemsSignal>().ToSingleton();
      injectionBinder.Bind<SetMultipleRewardsTitleSignal>().ToSingleton();
      injectionBinder.Bind<SetMultipleRewardsGarageButtonEnabled>().ToSingleton();
      injectionBinder.Bind<GarageDravavikChangedSignal>().ToSingleton();
      injectionBinder.Bind<GarageSceneSetDraggingEnabledSignal>().ToSingleton();
      injectionBinder.Bind<GarageSceneOnDragStartSignal>().ToSingleton();
      injectionBinder.Bind<GarageSceneOnDragSignal>().ToSingleton();
      injectionBinder.Bind<GarageSceneOnDragEndedSignal>().ToSingleton();
      injectionBinder.Bind<RefreshAttachmentsInventorySignal>().ToSingleton();
      injectionBinder.Bind<UpdateDeployCostViewSignal>().ToSingleton();
      injectionBinder.Bind<PveMapNodeSelectedSignal>().ToSingleton();
      injectionBinder.Bind<PveMapMissionDetailsClosedSignal>().ToSingleton();
      injectionBinder.Bind<PveMapRefreshNodeStatesSignal>().ToSingleton();
      injectionBinder.Bind<UnitInventoryUnitClickedSignal>().ToSingleton();
      // This signal is also mapped to ShowUnitMoreInfoCommand below, so a dispatch both reaches
      // listeners and runs that command.
      injectionBinder.Bind<UnitMoreInfoButtonClickedSignal>().ToSingleton();

			// Every injectee of IMatchPlayers in this context shares one MatchPlayers instance.
			injectionBinder.Bind<IMatchPlayers>().To<MatchPlayers>().ToSingleton();

		  // Command //-> Signal Bindings
#pragma warning disable 0618
			commandBinder.Bind<StartSignal>().To<LoadGarageAssetsCommand>().To<StartUISceneCommand>().Once().InSequence();
			// Each signal from here on runs a single command per dispatch, with the signal's
			// arguments injected into that command.
			commandBinder.Bind<LoadSceneSignal>().To<LoadSceneCommand>();
		  commandBinder.Bind<LoadSceneAdditiveSignal>().To<LoadSceneAdditiveCommand>();
      commandBinder.Bind<BuyButtonConfigSignal>().To<BuyButtonConfigCommand>();
      commandBinder.Bind<UpdateBalanceSignal>().To<UpdateBalanceCommand>();
      commandBinder.Bind<UpdateExperienceDataSignal>().To<UpdateExperienceCommand>();
      commandBinder.Bind<UpdateExperienceVisualSignal>().To<UpdateExperienceVisualCommand>();
      commandBinder.Bind<ExitMatchSignal>().To<ExitMatchCommand>();
			commandBinder.Bind<CSSignal>().To<SendCustomerSupportCommand>();
		  commandBinder.Bind<BackButtonClickedSignal>().To<BackButtonClickedCommand>();
		  commandBinder.Bind<LoadQuickMatchSignal>().To<LoadQuickMatchCommand>();
			commandBinder.Bind<RematchMatchSignal>().To<RematchMatchCommand>();
      commandBinder.Bind<LoginSignal>().To<LoginCommand>();
      commandBinder.Bind<QuitRequestSignal>().To<QuitRequestCommand>();
      commandBinder.Bind<SendAppLoadAnalyticsSignal>().To<SendAppLoadAnalyticsCommand>();
      commandBinder.Bind<GarageToggleSceneVisibilitySignal>().To<ToggleGarageVisibilityCommand>();
      commandBinder.Bind<UnitMoreInfoButtonClickedSignal>().To<ShowUnitMoreInfoCommand>();
      commandBinder.Bind<ShowSkinMoreInfoSignal>().To<ShowSkinMoreInfoCommand>();
      commandBinder.Bind<UnitDirectoryButtonEnabledSignal>().To<EnableUnitDirectoryButtonCommand>();
      commandBinder.Bind<CreateUserNameNameEnteredSignal>().To<EnableUserNameConfirmationCommand>();
#pragma warning restore 0618
    }

    public override void OnRemove()
    {
      // Make sure you call the base OnRemove() method
      base.OnRemove();

      // Fire the event that signals that the context has now been removed
      var contextRemovedEvent = this.injectionBinder.GetInstance<ContextRemovedSignal>();
      // Passes this context as the argument so listeners can tell which context was removed.
      contextRemovedEvent.Dispatch(this);
    }
  }
}
