/*
 * Builds the dependency graph for a match scene on top of the StrangeIoC MVCS context and then
 * starts it. The constructor keeps the scene root so that mapBindings can bind the services and
 * views that root already holds. mapBindings registers shared bindings first, then
 * view-to-mediator pairs, then services, factories, pools and singleton signals, and finally the
 * signal-to-command chains. Launch dispatches StartSignal, which starts a set of commands at the
 * same time. OnRemove tears down the match trigger group and announces that the context is gone.
 */
using System;
using strange.extensions.command.api;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using strange.extensions.pool.api;
using strange.extensions.pool.impl;
using UnityEngine;
using RalveZa.EntitySelectionSystem;
using RalveZa.Spark;
using RalveZa.Spark.Data;
using RalveZa.Spark.Impl;
using RalveZa.TriggerSystem;

namespace RalveZa
{
    /// <summary>
    /// Startup order comes from the base context: addCoreComponents runs before mapBindings, and
    /// Launch runs after both. Any binding that a command or mediator needs has to exist before
    /// Launch dispatches the first signal.
    /// </summary>
    public class MatchSceneContext : MVCSContext
    {
        /// <summary>
        /// This is the scene's root behaviour. Its public fields supply ready-made scene instances
        /// for the value bindings in mapBindings, so those fields must be assigned before the
        /// context maps its bindings.
        /// </summary>
        private MatchSceneRoot matchSceneRoot;

        /// <summary>
        /// The cast requires the view to be a MatchSceneRoot. Any other MonoBehaviour throws
        /// InvalidCastException here, before any binding is made.
        /// </summary>
        public MatchSceneContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup)
        {
            matchSceneRoot = (MatchSceneRoot)view;
        }

        /// <summary>
        /// base.Launch finishes context startup. Only after that are the commands bound to
        /// StartSignal ready to react, which is why the dispatch comes second.
        /// </summary>
        public override void Launch()
        {
            base.Launch();

            // The signal is fetched from the injector rather than created with new. That way the
            // dispatch reaches the same instance the command binder listens on.
            StartSignal startSignal = injectionBinder.GetInstance<StartSignal>();

            startSignal.Dispatch();
        }

        /// <summary>
        /// The base call registers the default core components, including its own ICommandBinder.
        /// This override swaps that binder for the signal-driven one.
        /// </summary>
        protected override void addCoreComponents()
        {
            base.addCoreComponents();

            // The default binding has to be removed first. If it stayed, the new Bind would be
            // added next to the existing key instead of replacing what ICommandBinder resolves to.
            injectionBinder.Unbind<ICommandBinder>();
            injectionBinder.Bind<ICommandBinder>().To<MonoBehaviourSignalCommandBinder>().ToSingleton();
        }

        

        /// <summary>
        /// The order inside this method matters only where one binding depends on another at
        /// resolve time. The signal-to-command bindings come last, and they fire only when their
        /// signals are dispatched.
        /// </summary>
        protected override void mapBindings()
        {
            // Bindings shared with other contexts are registered first. The match-specific
            // bindings below are added on top of them in the same injectionBinder.
            MainContextBinder mainContextBinder = new MainContextBinder(this);
            mainContextBinder.Bind();
            
            // contextView is typed as object by the framework. The `as` cast yields null if it is
            // not a GameObject, and that null would then be bound as the context view below.
            GameObject GameObjectContextView = contextView as GameObject;
            
            
            // Each pair tells the mediation binder to attach the named mediator whenever a view of
            // that type appears under this context. A view type missing from this list gets no
            // mediator.
            mediationBinder.Bind<MatchSceneView>().To<MatchSceneMediator>();
            mediationBinder.Bind<BattleFlowView>().To<BattleFlowMediator>();
            mediationBinder.Bind<GamePieceView>().To<GamePieceMediator>();
            mediationBinder.Bind<BuildingView>().To<BuildingMediator>();
            mediationBinder.Bind<MatchCameraView>().To<MatchCameraMediator>();
            mediationBinder.Bind<MatchPostFxView>().To<MatchPostFxMediator>();
            mediationBinder.Bind<MovementPathView>().To<MovementPathMediator>();
            mediationBinder.Bind<AuraTileHighlightsView>().To<AuraTileHighlightsMediator>();
            mediationBinder.Bind<GridView>().To<GridViewMediator>();
            mediationBinder.Bind<UnitView>().To<UnitMediator>();
            mediationBinder.Bind<UnitVisualStateView>().To<UnitVisualStateMediator>();
            mediationBinder.Bind<PlayerView>().To<PlayerMediator>();
            mediationBinder.Bind<PlayerProfileView>().To<PlayerProfileMediator>();
            mediationBinder.Bind<ObjectiveView>().To<ObjectiveMediator>();
            mediationBinder.Bind<ObjectiveEntryView>().To<ObjectiveEntryMediator>();
            mediationBinder.Bind<ObjectivesContainerView>().To<ObjectivesContainerMediator>();
            mediationBinder.Bind<MatchHudView>().To<MatchHudMediator>();
            mediationBinder.Bind<MatchHudTrailAnimsView>().To<MatchHudTrailAnimsMediator>();
            mediationBinder.Bind<PauseMenuView>().To<PauseMenuMediator>();
            mediationBinder.Bind<MatchGraphicsSettingsView>().To<MatchGraphicsSettingsMediator>();
            mediationBinder.Bind<EndTurnButtonView>().To<EndTurnButtonMediator>();
            mediationBinder.Bind<EndTurnView>().To<EndTurnMediator>();
            mediationBinder.Bind<ReplayButtonView>().To<ReplayButtonMediator>();
            mediationBinder.Bind<ChatButtonView>().To<ChatButtonMediator>();
            mediationBinder.Bind<ChatWindowView>().To<ChatWindowMediator>();
            mediationBinder.Bind<TerrainInfoPanelView>().To<TerrainInfoPanelMediator>();
            mediationBinder.Bind<LootInfoPanelView>().To<LootInfoPanelMediator>();
            mediationBinder.Bind<ActionMenuView>().To<ActionMenuMediator>();
            mediationBinder.Bind<UnitDeployPanelView>().To<UnitDeployPanelMediator>();
            // ExecuteUnitActionComponent is paired with a mediator like the view types above it,
            // so it gets a mediator too when it appears under this context.
            mediationBinder.Bind<ExecuteUnitActionComponent>().To<ExecuteUnitActionComponentMediator>();
            mediationBinder.Bind<MatchPlaybackControlsView>().To<MatchPlaybackControlsMediator>();
            mediationBinder.Bind<PlayerControlsView>().To<PlayerControlsMediator>();
            mediationBinder.Bind<SurrenderButtonView>().To<SurrenderButtonMediator>();
            mediationBinder.Bind<ReplaySkipButtonView>().To<ReplaySkipButtonMediator>();
            mediationBinder.Bind<CeoDeployInfoPanelView>().To<CeoDeployInfoPanelMediator>();
            mediationBinder.Bind<UnitInfoPanelView>().To<UnitInfoPanelMediator>();
            mediationBinder.Bind<DamageExchangeInfoPanelView>().To<DamageExchangeInfoPanelMediator>();
            mediationBinder.Bind<BoostRewardButtonView>().To<BoostRewardButtonMediator>();


            // ToSingleton on a type binding means the injector creates MatchPlayers once and hands
            // that same object to every consumer of IMatchPlayers.
            injectionBinder.Bind<IMatchPlayers>().To<MatchPlayers>().ToSingleton();

            // The same injectionBinder is registered under three names. Consumers that ask for any
            // of these named ICrossContextInjectionBinder keys all receive this context's binder.
            injectionBinder.Bind<ICrossContextInjectionBinder>().ToValue(injectionBinder).ToName(GameSceneInjection.MATCH_INJECTION_BINDER).ToSingleton();
            injectionBinder.Bind<ICrossContextInjectionBinder>().ToValue(injectionBinder).ToName(GameSceneInjection.INJECTION_BINDER).ToSingleton();
            injectionBinder.Bind<ICrossContextInjectionBinder>().ToValue(injectionBinder).ToName(StateMachineInjection.INJECTION_BINDER).ToSingleton();

            // The context's GameObject is exposed under two names. Code injecting either name gets
            // the same scene object.
            injectionBinder.Bind<GameObject>().ToValue(GameObjectContextView).ToName(GameSceneInjection.CONTEXT_VIEW).ToSingleton();
            injectionBinder.Bind<GameObject>().ToValue(GameObjectContextView).ToName(GameSceneInjection.MATCH_CONTEXT_VIEW).ToSingleton();

            // The helper throws ArgumentNullException for any unassigned root field. A missing
            // scene reference therefore fails here, during binding, instead of surfacing later as
            // a null injection.
            BindValueToSingleton<IPlayerCommandService>(matchSceneRoot.playerCommandService);
            BindValueToSingleton<IUnitThreatRangeService>(matchSceneRoot.unitThreatRangeService);
            BindValueToSingleton<IUnitDialogueService>(matchSceneRoot.unitDialogueService);
            BindValueToSingleton<IPlaybackController>(matchSceneRoot.playbackController);
            BindValueToSingleton<IMatchGridService>(matchSceneRoot.gridService);
            BindValueToSingleton<IUnitIndicatorsService>(matchSceneRoot.unitIndicatorsService);
            BindValueToSingleton<ISwfPathfinder>(matchSceneRoot.pathFinder);
            BindValueToSingleton<ISparkAgentService>(matchSceneRoot.spark);
            BindValueToSingleton<IMatchCameraService>(matchSceneRoot.matchCameraService);
            BindValueToSingleton<IPlayerColorService>(matchSceneRoot.playerColorService);
            BindValueToSingleton<IGlobalStatusEffectService>(matchSceneRoot.globalStatusEffectService);

            // These four bindings carry a name. Consumers must ask for the matching NamedInjection
            // key, because an unnamed request for EntitySelectionController or a view type would
            // not match them.
            BindValueToSingleton<EntitySelectionController>(matchSceneRoot.entitySelectionController, NamedInjection.ENTITY_SELECTION_CONTROLLER);
            BindValueToSingleton<TileHighlightsView>(matchSceneRoot.tileHighlightsView, NamedInjection.TILE_HIGHLIGHTS_VIEW);
            BindValueToSingleton<AuraTileHighlightsView>(matchSceneRoot.auraTileHighlightsView, NamedInjection.AURA_TILE_HIGHLIGHTS_VIEW);
            BindValueToSingleton<TileSelectionView>(matchSceneRoot.tileSelectionView, NamedInjection.TILE_SELECTION_VIEW);

            // The four model factories are created lazily by the injector, once each, and shared
            // by everyone who injects them.
            injectionBinder.Bind<IUnitModelFactory>().To<UnitModelFactory>().ToSingleton();
            injectionBinder.Bind<IBuildingModelFactory>().To<BuildingModelFactory>().ToSingleton();
            injectionBinder.Bind<ITerrainModelFactory>().To<TerrainModelFactory>().ToSingleton();
            injectionBinder.Bind<ILootModelFactory>().To<LootModelFactory>().ToSingleton();


            // Of the five game-object services below, only the unit service's GameObject is
            // switched on here. The other four are bound in whatever active state the scene left
            // them.
            matchSceneRoot.unitGameObjectService.gameObject.SetActive(true);
            // Value bindings hand out the exact scene component held by the root. Each service is
            // keyed by the model type it manages.
            injectionBinder.Bind<IGameObjectService<UnitModel>>().ToValue(matchSceneRoot.unitGameObjectService).ToSingleton();
            injectionBinder.Bind<IGameObjectService<BuildingModel>>().ToValue(matchSceneRoot.buildingGameObjectService).ToSingleton();
            injectionBinder.Bind<IGameObjectService<PlayerStateModel>>().ToValue(matchSceneRoot.playerGameObjectService).ToSingleton();
            injectionBinder.Bind<IGameObjectService<LootModel>>().ToValue(matchSceneRoot.lootGameObjectService).ToSingleton();
            injectionBinder.Bind<IGameObjectService<TerrainModel>>().ToValue(matchSceneRoot.terrainGameObjectService).ToSingleton();

            // There is no ToSingleton on these two, so each injection point receives its own new
            // GameStateMachine. The entity-selection machine and its blackboard, by contrast, are
            // shared single instances.
            injectionBinder.Bind<IStateMachine<BattleFlowBlackboard>>().To<GameStateMachine<BattleFlowBlackboard>>();
            injectionBinder.Bind<IStateMachine<UnitStateBlackboard>>().To<GameStateMachine<UnitStateBlackboard>>();
            injectionBinder.Bind<IStateMachine<EntitySelectionBlackboard>>().To<GameStateMachine<EntitySelectionBlackboard>>().ToSingleton();
            injectionBinder.Bind<SelectedStateManagersBlackboard>().To<SelectedStateManagersBlackboard>().ToSingleton();

            injectionBinder.Bind<ICombatCalculations>().To<CombatCalculations>().ToSingleton();
            injectionBinder.Bind<ISwfUnitRangeGenerator>().To<SwfUnitRangeGenerator>().ToSingleton();

            // Player commands arriving as strings are decoded by one shared deserializer.
            injectionBinder.Bind<IPlayerCommandDeserializer<string>>().To<StringPlayerCommandDeserializer>().ToSingleton();

            // These three are not singletons. Every class that injects ISparkAgent, IAuraService
            // or IDamagePredictionService gets a fresh instance.
            injectionBinder.Bind<ISparkAgent>().To<SparkAgent>();
            injectionBinder.Bind<IAuraService>().To<AuraService>();
            injectionBinder.Bind<IDamagePredictionService>().To<DamagePredictionService>();
            injectionBinder.Bind<IMatchPlayRewardService>().To<MatchPlayRewardService>().ToSingleton();
            injectionBinder.Bind<IAttackEffectsAudioService>().To<AttackEffectsAudioService>().ToSingleton();
            // The pool itself is shared. The plain self-binding of WeightedActionNode, with no
            // ToSingleton, lets the injector produce a new node each time the pool needs another
            // instance.
            injectionBinder.Bind<IPool<WeightedActionNode>>().To<Pool<WeightedActionNode>>().ToSingleton();
            injectionBinder.Bind<WeightedActionNode>().To<WeightedActionNode>();

            // The same pool-plus-item pattern as above, this time for SparkActionParams.
            injectionBinder.Bind<IPool<SparkActionParams>>().To<Pool<SparkActionParams>>().ToSingleton();
            injectionBinder.Bind<SparkActionParams>().To<SparkActionParams>();

            injectionBinder.Bind<IDestroyUnitHelperService>().To<DestroyUnitHelperService>().ToSingleton();

            #region Signals

            // Every signal is bound as a singleton so that the dispatching side and all listening
            // mediators and commands inject the very same object. Without this, each would hold a
            // separate signal and listeners would never be called.
            injectionBinder.Bind<InitMatchSceneBeginSignal>().ToSingleton();
            injectionBinder.Bind<InitMatchSceneCompleteSignal>().ToSingleton();
            injectionBinder.Bind<InitMatchStateCompleteSignal>().ToSingleton();
            injectionBinder.Bind<InitMatchStateBeginSignal>().ToSingleton();

            injectionBinder.Bind<StartNewTurnSequenceBeginSignal>().ToSingleton();
            injectionBinder.Bind<StartNewTurnSequenceCompleteSignal>().ToSingleton();

            injectionBinder.Bind<TileSelectedSignal>().ToSingleton();
            injectionBinder.Bind<PlayerSelectedTileSignal>().ToSingleton();

            injectionBinder.Bind<TileDraggedOntoSignal>().ToSingleton();
            injectionBinder.Bind<PlayerDraggedOntoTileSignal>().ToSingleton();

            injectionBinder.Bind<TileLongTappedSignal>().ToSingleton();
            injectionBinder.Bind<PlayerLongTappedTileSignal>().ToSingleton();

            injectionBinder.Bind<SetDayLabelVisibilitySignal>().ToSingleton();
            injectionBinder.Bind<BattleFlowPlayerTurnStateEnteredSignal>().ToSingleton();
            injectionBinder.Bind<AllUnitsMovedSignal>().ToSingleton();

            injectionBinder.Bind<SetPlayerControlsVisibilitySignal>().ToSingleton();
            injectionBinder.Bind<StartPlayerControllerSignal>().ToSingleton();

            injectionBinder.Bind<NonPlayerControllerStartedSignal>().ToSingleton();
            injectionBinder.Bind<NonPlayerControllerEndedSignal>().ToSingleton();

            injectionBinder.Bind<EnableEntitySelectionControllerSignal>().ToSingleton();

            injectionBinder.Bind<FactoryButtonSelectedSignal>().ToSingleton();
            injectionBinder.Bind<ShowFactoryActionsSignal>().ToSingleton();
            injectionBinder.Bind<OpenFactoryActionsViewSignal>().ToSingleton();
            injectionBinder.Bind<HideFactoryActionsSignal>().ToSingleton();

            injectionBinder.Bind<VisualPlaybackCommandEndedSignal>().ToSingleton();
            injectionBinder.Bind<ExecuteCommandBeginSignal>().ToSingleton();
            injectionBinder.Bind<ExecuteCommandEndSignal>().ToSingleton();

            injectionBinder.Bind<HideUnitActionsSignal>().ToSingleton();
            injectionBinder.Bind<UnitActionSelectedSignal>().ToSingleton();
            injectionBinder.Bind<UnitActionListItemClickedSignal>().ToSingleton();
            injectionBinder.Bind<UnitFinishedAllMovesSignal>().ToSingleton();
            injectionBinder.Bind<UnitKilledUnitSignal>().ToSingleton();
            injectionBinder.Bind<UnitAttackedUnitSignal>().ToSingleton();

            injectionBinder.Bind<ShowUnitActionsSignal>().ToSingleton();
            injectionBinder.Bind<ShowAllUnitActionsSignal>().ToSingleton();
            injectionBinder.Bind<RepositionUnitActionsSignal>().ToSingleton();
            injectionBinder.Bind<SetHighlightUnitActionSignal>().ToSingleton();

            injectionBinder.Bind<SetCinematicModeSignal>().ToSingleton();
            injectionBinder.Bind<BuildingCapturedSignal>().ToSingleton();

            injectionBinder.Bind<SetGridTileVisibilitySignal>().ToSingleton();
            injectionBinder.Bind<ShowArrowOnUnitSignal>().ToSingleton();
            injectionBinder.Bind<ShowArrowOnTileSignal>().ToSingleton();

            injectionBinder.Bind<ShowChatWindowSignal>().ToSingleton();
            injectionBinder.Bind<HideChatWindowSignal>().ToSingleton();
            injectionBinder.Bind<SetChatButtonState>().ToSingleton();
            injectionBinder.Bind<ShowPlaybackControlsSignal>().ToSingleton();

            injectionBinder.Bind<EntitySelectionEnabled>().ToSingleton();
            injectionBinder.Bind<EntitySelectionDisabled>().ToSingleton();

			injectionBinder.Bind<SkipReplaySignal>().ToSingleton();
			injectionBinder.Bind<AllPlaybackCommandsCompleteSignal>().ToSingleton();
			injectionBinder.Bind<PlayReplayAgainSignal>().ToSingleton();

			injectionBinder.Bind<DisableEntitySelectionSignal>().ToSingleton();
			injectionBinder.Bind<BuildingDestroyedSignal>().ToSingleton();
            injectionBinder.Bind<SetObjectiveScoreSignal>().ToSingleton();
            injectionBinder.Bind<SetObjectiveScoresVisibilitySignal>().ToSingleton();

			injectionBinder.Bind<ShowObjectiveAtMatchStartSignal>().ToSingleton();
			injectionBinder.Bind<HideObjectiveAtMatchStartSignal>().ToSingleton();

			injectionBinder.Bind<SetObjectiveTextSignal>().ToSingleton();
			injectionBinder.Bind<SetObjectiveMessageSignal>().ToSingleton();
			injectionBinder.Bind<SetPauseButtonVisibilitySignal>().ToSingleton();
			injectionBinder.Bind<DismissPauseMenuSignal>().ToSingleton();

            injectionBinder.Bind<UnitDamagedSignal>().ToSingleton();
            injectionBinder.Bind<DamagePreviewPanelSignal>().ToSingleton();
            injectionBinder.Bind<UnitInfoPanelSignal>().ToSingleton();
            injectionBinder.Bind<ShowUnitInfoSignal>().ToSingleton();
            injectionBinder.Bind<ShowUnitMoreInfoSignal>().ToSingleton();
            injectionBinder.Bind<ShowUnitInfoLootSignal>().ToSingleton();
            injectionBinder.Bind<HideUnitInfoSignal>().ToSingleton();
            injectionBinder.Bind<ShowUnitDamageExchangeSignal>().ToSingleton();
            injectionBinder.Bind<HideUnitDamageExchangeSignal>().ToSingleton();

            injectionBinder.Bind<LootCollectedSignal>().ToSingleton();
            injectionBinder.Bind<FundsGeneratedSignal>().ToSingleton();
            injectionBinder.Bind<UnitKilledPointsAwardedSignal>().ToSingleton();

            injectionBinder.Bind<SetEndTurnButtonActiveSignal>().ToSingleton();
            injectionBinder.Bind<UpdateMovementPathSignal>().ToSingleton();
            injectionBinder.Bind<UpdateMovementConfirmIndicatorSignal>().ToSingleton();
            injectionBinder.Bind<ClearMovementPathSignal>().ToSingleton();

            injectionBinder.Bind<AuraVisualsActiveChangedSignal>().ToSingleton();
            injectionBinder.Bind<SetAuraTilesVisibleSignal>().ToSingleton();

            injectionBinder.Bind<SetUnitDestroyedCelebrationOnOffSignal>().ToSingleton();

            injectionBinder.Bind<RestartTurnSignal>().ToSingleton();

			#endregion Signals

            // When StartSignal is dispatched from Launch, all three commands start together rather
            // than waiting on one another. Once removes this binding after that first dispatch, so
            // a second StartSignal runs nothing.
            commandBinder.Bind<StartSignal>().InParallel().To<LoadMatchHudCommand>().To<InitializeGameObjectServices>().To<InitPlayerCommandServiceCommand>().Once();

            // The commands run strictly one after another. The begin signal goes out first,
            // carrying the MatchModel, and the complete signal goes out only after the map bundle,
            // map services and triggers are loaded. Once limits the whole chain to a single run.
            commandBinder.Bind<InitMatchSceneSignal>()
                         .InSequence()
                         .To<DispatchSignalCommand<InitMatchSceneBeginSignal, MatchModel>>()
                         .To<LoadMatchDataFromHashesCommand>()
                         .To<UpdatePlayerProfileDataCommand>()
                         .To<DisableMatchInputCommand>()
                         .To<LoadMapBundleCommand>()
                         .To<InitMapRelatedServicesCommand>()
                         .To<LoadMatchTriggersCommand>()
                         .To<DispatchSignalCommand<InitMatchSceneCompleteSignal, MatchModel>>()
                         .To<SendMatchLoadCompleteAnalyticsCommand>()
                         .Once();

            // There is no Once here, so this sequence runs again on every InitMatchStateSignal.
            // Entity selection is disabled right after the begin signal, before the match state
            // and views are built.
            commandBinder.Bind<InitMatchStateSignal>()
                         .InSequence()
                         .To<DispatchMatchStateBeginSignal>()
                         .To<DispatchSignalCommand<DisableEntitySelectionSignal>>()                         
                         .To<GetMatchStateVoCommand>()
                         .To<InitMatchDebugUnitsCommand>()
                         .To<InitMatchStateCommand>()
                         .To<InitTurnActionsCommand>()
                         .To<InitMatchServicesCommand>()
                         .To<InitMatchViewToStateCommand>()
                         .To<DispatchMatchStateCompleteSignal>();

            // A sequence does not advance past a command that has not finished.
            // WaitForStartNewTurnSignal sits between entity setup and ExecuteNewTurnCommand, and
            // the complete signal is dispatched only at the very end.
            commandBinder.Bind<StartNewTurnSignal>()
                         .InSequence()
                         .To<DispatchSignalCommand<StartNewTurnSequenceBeginSignal>>()
                         .To<SetupSceneForNewTurnCommand>()
                         .To<SetupLocalPlayerCommand>()
                         .To<SetupEntitiesCommand>()
                         .To<WaitForStartNewTurnSignal>()
                         .To<ExecuteNewTurnCommand>()
                         .To<DispatchSignalCommand<StartNewTurnSequenceCompleteSignal>>();

            // From here on, each signal maps to a single command with no sequencing and no Once.
            // The command runs every time its signal is dispatched.
            commandBinder.Bind<InitializePlayerStateVisionSignal>().To<InitializePlayerStateVisionCommand>();

            commandBinder.Bind<StartPlayerTurnSignal>().To<StartPlayerTurnCommand>();
            commandBinder.Bind<StartPlaybackSignal>().To<StartPlaybackCommand>();
            commandBinder.Bind<StartCpuTurnSignal>().To<StartCpuTurnCommand>();

            // A dispatched UnitDestroyedSignal goes through DestroyUnitCommand rather than being
            // bound as a plain singleton signal.
            commandBinder.Bind<UnitDestroyedSignal>().To<DestroyUnitCommand>();

			commandBinder.Bind<LoadSceneSignal>().To<LoadSceneCommand>();
			commandBinder.Bind<LoadSceneAdditiveSignal>().To<LoadSceneAdditiveCommand>();

			commandBinder.Bind<ExitMatchSignal>().To<ExitMatchCommand>();
            commandBinder.Bind<BuyButtonConfigSignal>().To<BuyButtonConfigCommand>();
            commandBinder.Bind<CompleteFtueSignal>().To<CompleteFtueCommand>();
			commandBinder.Bind<UpdateBalanceSignal>().To<UpdateBalanceCommand>();
			commandBinder.Bind<UpdateExperienceDataSignal>().To<UpdateExperienceCommand>();
			commandBinder.Bind<UpdateExperienceVisualSignal>().To<UpdateExperienceVisualCommand>();
			commandBinder.Bind<UpdateAuraVisualsWithDeltaSignal>().To<UpdateAuraVisualsWithDeltaCommand>();

			// The quick-match and rematch flows are triggered by signals, like the scene loads
			// above.
			commandBinder.Bind<LoadQuickMatchSignal>().To<LoadQuickMatchCommand>();
			commandBinder.Bind<RematchMatchSignal>().To<RematchMatchCommand>();
		}

		#region Helper Methods

		/// <summary> Binds a singleton to a value. </summary>
		/// <param name="value"> The value to bind. </param>
		/// <param name="bindingName"> Optional name binding to assign to the binding. </param>
		/// <typeparam name="TBind"> The type to bind as a singleton. </typeparam>
		/// <returns> The binding. </returns>
		/// <exception cref="ArgumentNullException"> Thrown when the value parameter is null. </exception>
		private IInjectionBinding BindValueToSingleton<TBind>(TBind value, object bindingName = null)
		{
			// A null check is used because TBind is unconstrained. For value types the comparison
			// is never true, so only reference types can fail here.
			if (value == null)
			{
				throw new ArgumentNullException(nameof(value));
			}

			// A value binding marked as a singleton returns this exact object on every request for
			// TBind. The injector does not construct a new one.
			IInjectionBinding binding = injectionBinder.Bind<TBind>().ToValue(value).ToSingleton();

			// The name is applied only when one is given. For example, playerCommandService is
			// bound unnamed and resolves by type alone, while entitySelectionController resolves
			// only under ENTITY_SELECTION_CONTROLLER.
			if (bindingName != null)
			{
				binding.ToName(bindingName);
			}
                
			// The binding is returned so that a caller could add further options to it.
			return binding;
		}

		#endregion Helper Methods

		/// <summary>
		/// base.OnRemove runs first. After it, the match trigger group is dropped, and only then
		/// are listeners told, through ContextRemovedSignal with this context as the payload, that
		/// the context is gone.
		/// </summary>
		public override void OnRemove()
        {
            base.OnRemove();
            // Triggers registered under the "MATCH_TRIGGERS" group are removed. The group name
            // here must match the one used when the match triggers were added.
            ITriggerService triggerService = injectionBinder.GetInstance<ITriggerService>();
            triggerService.RemoveTriggerGroup("MATCH_TRIGGERS");

            // The signal is resolved from the injector, so the dispatch reaches whichever
            // listeners share that bound instance.
            ContextRemovedSignal contextRemovedSignal = injectionBinder.GetInstance<ContextRemovedSignal>();
            contextRemovedSignal.Dispatch(this);
        }
    }
}
