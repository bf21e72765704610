using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using RalveZa.Spark;
using RalveZa.Spark.Data;
using RalveZa.Spark.Impl;
using UnityEngine;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.pool.api;
using strange.extensions.pool.impl;
using strange.framework.api;
using Xunit;

namespace RalveZa.Tests
{
	/// <summary>
	/// The CPU player's turn as the match runs it: the agent service thinks over a small match and
	/// the player command service executes and stores what it chooses.
	/// </summary>
	public class SparkAgentTests
	{
		/// <summary>The match the aura service and the unit factory read; nothing else is served.</summary>
		class CurrentMatch : ICurrentMatchService
		{
			/// <summary>
			/// Only the match is served; every other member throws, so a call the turn was not
			/// expected to make fails the test.
			/// </summary>
			public MatchModel currentMatch { get; set; }
			public void LoadCurrentMatch(MatchVO matchVO) { throw new NotSupportedException(); }
			public void UnloadCurrentMatch(bool returnToPreviousUIView = true, MatchVO matchToLoadAfter = null) { throw new NotSupportedException(); }
			public void AcknowledgeCurrentMatch(CompleteMatchOperationSuccessHandler onSuccess, MatchOperationFailureHandler onFailure) { throw new NotSupportedException(); }
			public void CompleteCurrentMatch(string previousSnapshot, CompleteMatchOperationSuccessHandler onSuccess, MatchOperationFailureHandler onFailure) { throw new NotSupportedException(); }
			public void UpdateCurrentMatch(string previousSnapshot, MatchOperationSuccessHandler onSuccess, MatchOperationFailureHandler onFailure) { throw new NotSupportedException(); }
			public void UpdateMatchMetadata(Dictionary<string, string> metadata, MatchOperationSuccessHandler onSuccess = null, MatchOperationFailureHandler onFailure = null) { throw new NotSupportedException(); }
		}

		/// <summary>No unit dies on this board.</summary>
		class NoKills : IDestroyUnitHelperService
		{
			/// <summary>
			/// Throws, so the test fails if an attack in this turn destroys a unit; a 10-health
			/// grunt hit once for 3 survives.
			/// </summary>
			public DestroyUnitPlayerHelperCommandResult Execute(PlayerStateModel awardedPlayer, UnitModel destroyedUnit) { throw new NotSupportedException(); }
			public void PlayWithoutAnim(DestroyUnitPlayerHelperCommandResult result) { throw new NotSupportedException(); }
		}

		/// <summary>A data provider holding the given items, as if its manifest had loaded.</summary>
		static AbstractKeyedGameDataProvider<TItem> Loaded<TItem>(AbstractKeyedGameDataProvider<TItem> provider, params TItem[] items) where TItem : IIdentifiable
		{
			// The manifest is skipped by writing the private keyedData field directly. The field
			// name must match the base class or the lookup returns null. A duplicate item id makes
			// ToDictionary throw.
			typeof(AbstractKeyedGameDataProvider<TItem>).GetField("keyedData", BindingFlags.Instance | BindingFlags.NonPublic)
				.SetValue(provider, items.ToDictionary(item => item.id));
			return provider;
		}

		class MovementCosts : MovementCostDataProvider
		{
			public MovementCosts()
			{
				// Keyed by terrain id, then unit group. The "plain" and "foot" keys must match the
				// tiles' terrain id and the grunt's movement_type, so each tile costs 1 and 2
				// movement points reach two tiles.
				keyedData = new Dictionary<string, Dictionary<string, UnitGroupMovementCostVO>>
				{
					{ "plain", new Dictionary<string, UnitGroupMovementCostVO> { { "foot", new UnitGroupMovementCostVO { unitGroup = "foot", movementCost = 1 } } } }
				};
			}
		}

		class CombatTable : CombatTableDataProvider
		{
			public CombatTable()
			{
				// A rifle against infantry multiplies damage by 1, so one grunt hits another for
				// its full 3.
				keyedData = new Dictionary<string, Dictionary<string, UnitCombatRelationshipVO>>
				{
					{ "rifle", new Dictionary<string, UnitCombatRelationshipVO> { { "infantry", new UnitCombatRelationshipVO { multiple = 1f } } } }
				};
			}
		}

		/// <summary>
		/// An action node as the editor saves it: one output slot per action parameter, for the
		/// node's graph to read the candidate being scored.
		/// </summary>
		static T Action<T>(SparkNode rootNode) where T : SparkActionNode
		{
			T action = ScriptableObject.CreateInstance<T>();
			action.Init(typeof(T).Name);
			foreach (SparkNodeOutputSlotSetup setup in action.GenerateOutputSlots())
			{
				// The slot type is generic over the parameter's type, so it is built at run time.
				BaseSparkNodeOutputSlot slot = (BaseSparkNodeOutputSlot) ScriptableObject.CreateInstance(typeof(SparkNodeOutputSlot<>).MakeGenericType(setup.GetOutputSlotType()));
				action.outputSlots.Add(slot.Init(null, setup));
			}
			// The root is the node graph that scores this action; the move action is built with
			// none and gets its graph once that is wired.
			action.rootNode = rootNode;
			return action;
		}

		static T Output<T>(T node) where T : SparkNode
		{
			// The output slot setup is generated twice: once for the slot's type and once to
			// initialise it.
			node.outputSlot = ((BaseSparkNodeOutputSlot) ScriptableObject.CreateInstance(typeof(SparkNodeOutputSlot<>).MakeGenericType(node.GenerateOutputSlot().GetOutputSlotType()))).Init(node, node.GenerateOutputSlot());
			return node;
		}

		[Fact]
		public void TheThinkStepAttacksAnEnemyInRangeMovesWithinRangeAndEndsTheTurn()
		{
			EngineLoop.Reset();
			CrossContextInjectionBinder binder = new CrossContextInjectionBinder();
			// One binder answers under all three names, so lookups for the main, match and scene
			// binders reach the same container.
			binder.Bind<ICrossContextInjectionBinder>().ToValue(binder).ToName(GameSceneInjection.MATCH_INJECTION_BINDER);
			binder.Bind<ICrossContextInjectionBinder>().ToValue(binder).ToName(GameSceneInjection.INJECTION_BINDER);
			binder.Bind<ICrossContextInjectionBinder>().ToValue(binder).ToName(GameSceneInjection.MAIN_INJECTION_BINDER);
			// The pools bound below create their items through this provider.
			binder.Bind<IInstanceProvider>().ToValue(binder);
			GameObject root = new GameObject("match");
			binder.Bind<IOperationExecutor>().ToValue(root.AddComponent<BehaviorOperationExecutor>());
			binder.Bind<IManifestFileDataProvider>().To<ManifestFileDataProvider>().ToSingleton();

			// Design data: a rifle grunt on foot, 2 moves, hitting the next tile only.
			binder.Bind<IVersionedKeyedGameDataProvider<ComponentVO>>().ToValue(Loaded(new ComponentDataProvider(),
				new ChassisComponentVO { id = "grunt_chassis", type = "chassis", chassis_type = "infantry", health = 10 },
				new MovementComponentVO { id = "grunt_legs", type = "movement", movement_type = "foot", movement_points = 2 },
				new AttackComponentVO { id = "grunt_rifle", type = "attack", attack_type = "rifle", damage = 3, counterattack = 0.5f, range = new List<int> { 1 }, aoe = new List<Point2VO>() }));
			// The attachment groups the three components into one body, which the unit takes by id
			// as its default attachment.
			binder.Bind<IAttachmentDataProvider>().ToValue(Loaded(new AttachmentDataProvider(),
				new AttachmentVO { id = "grunt_body", slot = "unit", component_list = new List<string> { "grunt_chassis", "grunt_legs", "grunt_rifle" } }));
			binder.Bind<IUnitDataProvider>().ToValue(Loaded(new UnitDataProvider(),
				new ComponentedUnitVO { id = "grunt", unit_class = "infantry", point_value = 1, attachment_slots = new List<string> { "unit" },
					default_attachments = new List<SlotAttachmentTupleVO> { new SlotAttachmentTupleVO { id = "grunt_body" } }, visual_ids = new Dictionary<string, string>() }));
			binder.Bind<IGameDataProvider<UnitSortingVO>>().To<UnitSortingDataProvider>().ToSingleton();
			// Empty providers: these lookups find no effects, terrain or loot.
			binder.Bind<IVersionedKeyedGameDataProvider<ComponentEffectVO>>().ToValue(Loaded(new ComponentEffectDataProvider()));
			binder.Bind<IVersionedKeyedGameDataProvider<TerrainVO>>().ToValue(Loaded(new TerrainDataProvider()));
			binder.Bind<IVersionedKeyedGameDataProvider<LootVO>>().ToValue(Loaded(new LootDataProvider()));
			binder.Bind<IMovementCostDataProvider>().ToValue(new MovementCosts());
			binder.Bind<ICombatTableDataProvider>().ToValue(new CombatTable());

			// The main and match contexts' services the think step and the commands inject.
			binder.Bind<IComponentFactory>().To<ComponentFactory>().ToSingleton();
			binder.Bind<IComponentEffectFactory>().To<ComponentEffectFactory>().ToSingleton();
			binder.Bind<IAttachmentFactory>().To<AttachmentFactory>().ToSingleton();
			binder.Bind<IComponentedUnitFactory>().To<ComponentedUnitFactory>().ToSingleton();
			binder.Bind<IUnitModelFactory>().To<UnitModelFactory>().ToSingleton();
			binder.Bind<ITerrainModelFactory>().To<TerrainModelFactory>().ToSingleton();
			binder.Bind<ILootModelFactory>().To<LootModelFactory>().ToSingleton();
			binder.Bind<ICombatCalculations>().To<CombatCalculations>().ToSingleton();
			binder.Bind<ISwfUnitRangeGenerator>().To<SwfUnitRangeGenerator>().ToSingleton();
			// Not a singleton, so each injection gets its own instance.
			binder.Bind<IAuraService>().To<AuraService>();
			binder.Bind<IDestroyUnitHelperService>().ToValue(new NoKills());
			binder.Bind<IMatchSceneLock>().To<MatchSceneLock>().ToSingleton();
			binder.Bind<IInputService>().ToValue(new NoInput());
			binder.Bind<ISparkAgent>().To<SparkAgent>();
			binder.Bind<IPool<WeightedActionNode>>().To<Pool<WeightedActionNode>>().ToSingleton();
			// Bound to itself so the pool above can construct new items.
			binder.Bind<WeightedActionNode>().To<WeightedActionNode>();
			binder.Bind<IPool<SparkActionParams>>().To<Pool<SparkActionParams>>().ToSingleton();
			binder.Bind<SparkActionParams>().To<SparkActionParams>();
			// The signals are singletons, so the agent service and the commands dispatch and
			// listen on the same instances.
			binder.Bind<UnitFinishedAllMovesSignal>().ToSingleton();
			binder.Bind<ExecuteCommandBeginSignal>().ToSingleton();
			binder.Bind<ExecuteCommandEndSignal>().ToSingleton();
			binder.Bind<NonPlayerControllerStartedSignal>().ToSingleton();
			binder.Bind<NonPlayerControllerEndedSignal>().ToSingleton();

			// A 5x2 plain: the AI's grunt A stands next to the foe's grunt, its grunt B two tiles off.
			//   y=0:  .  A  F  .  .
			//   y=1:  B  .  .  .  .
			MatchModel match = new MatchModel(new MatchVO { match_id = "m", state = "inprogress", match_type = "pve", players = new List<PlayerVO>() }, new MapVO { size = new Point2(5, 2) });
			for (int y = 0; y < 2; y++)
			{
				for (int x = 0; x < 5; x++)
				{
					// Tile ids run row by row, so (0,1) gets id 5.
					TileModel tile = new TileModel(y * 5 + x, x, y);
					// The terrain id "plain" must match the movement cost key, or the grunts get
					// no cost for these tiles.
					tile.terrain = new TerrainModel(new TerrainVO { id = "plain", type = "terrain" });
					match.map.grid.AddTile(tile);
				}
			}
			PlayerStateModel ai = new PlayerStateModel("ai", new PlayerStateVO(), null);
			PlayerStateModel foe = new PlayerStateModel("foe", new PlayerStateVO(), null);
			match.state.playerStates.Add(ai);
			match.state.playerStates.Add(foe);
			ai.vision.Setup(false, match.map.grid);
			foe.vision.Setup(false, match.map.grid);
			// Bound once the match exists, before the unit factory and the aura service are
			// resolved.
			binder.Bind<ICurrentMatchService>().ToValue(new CurrentMatch { currentMatch = match });
			// The range generator must know the grid before ranges are asked for below.
			binder.GetInstance<ISwfUnitRangeGenerator>().Init(match.map.grid);
			SwfPathfinder pathfinder = root.AddComponent<SwfPathfinder>();
			// The pathfinder is a component, so it is injected by hand, before Init and before it
			// is bound as a value.
			binder.injector.Inject(pathfinder);
			pathfinder.Init(match.map.grid);
			binder.Bind<ISwfPathfinder>().ToValue(pathfinder);
			IUnitModelFactory units = binder.GetInstance<IUnitModelFactory>();
			// The factory needs the match state before it creates units.
			units.Init(match.state);
			// Positions are x, y, as in the map above: A at (1,0), B at (0,1), the foe at (2,0).
			UnitModel gruntA = units.CreateUnitModel("grunt", null, 1, 0, ai);
			UnitModel gruntB = units.CreateUnitModel("grunt", null, 0, 1, ai);
			UnitModel enemy = units.CreateUnitModel("grunt", null, 2, 0, foe);

			PlayerCommandService commandService = root.AddComponent<PlayerCommandService>();
			commandService.playerCommandsContainer = root.transform;
			// Injected by hand because the service is a component, then bound so the think step
			// resolves this instance.
			binder.injector.Inject(commandService);
			binder.Bind<IPlayerCommandService>().ToValue(commandService);
			// Commands are stored in the match's turn actions, which the assertions read back.
			commandService.Init(match.turnActions, match);
			commandService.SetVisualConfiguration(new NoVisuals());

			// The AI's data: attacking scores 0.9, moving scores by how close the destination is to
			// the nearest enemy (0.75 next to it, 0 from 2 tiles on), ending the turn 0.5.
			MoveSparkActionNode move = Action<MoveSparkActionNode>(null);
			ClosestEnemyUnitSparkNode closestEnemy = Output(SparkTests.Node<ClosestEnemyUnitSparkNode>());
			// The distance is measured from the candidate destination of each move being scored.
			closestEnemy.inputSlots[0].outputSlotConnections.Add(move.GetOutputSlot(SparkActionParamKeys.DestinationTile.name));
			// Slot 0's default is replaced by the distance wired in next; the second value is the
			// distance at which the score reaches 0.
			DecClampedParabolaSparkNode nearEnemy = SparkTests.Node<DecClampedParabolaSparkNode>(0f, 2f);
			nearEnemy.inputSlots[0].outputSlotConnections.Add(closestEnemy.outputSlot);
			move.rootNode = nearEnemy;
			SparkAsset asset = ScriptableObject.CreateInstance<SparkAsset>();
			// Attack 0.9 beats a move next to the foe at 0.75, which beats ending the turn at 0.5.
			// So A, already adjacent, attacks; B, three tiles away, moves; the turn ends last.
			asset.actionNodes.Add(Action<AttackSparkActionNode>(SparkTests.Constant(0.9f)));
			asset.actionNodes.Add(move);
			asset.actionNodes.Add(Action<EndTurnSparkActionNode>(SparkTests.Constant(0.5f)));
			asset.strategies.Add(ScriptableObject.CreateInstance<SparkAllInStrategy>());

			GameObject agentContainer = new GameObject("spark");
			SparkAgentService spark = agentContainer.AddComponent<SparkAgentService>();
			spark.m_sparkAsset = asset;
			binder.injector.Inject(spark);
			spark.Init(new List<int>(), 0);
			// Ranges are taken from the starting tiles before Think, because the units move during
			// the turn.
			UnitRange rangeOfB = binder.GetInstance<ISwfUnitRangeGenerator>().GetRangePaths(gruntB, gruntB.currentTile);
			UnitRange rangeOfA = binder.GetInstance<ISwfUnitRangeGenerator>().GetRangePaths(gruntA, gruntA.currentTile);

			List<IPlayerCommand> returned = null;
			spark.Think(ai, match, commands => returned = commands);
			// Think answers through the callback, so the loop is driven until it has fired; the
			// assert fails if that does not happen within the limit.
			Assert.True(EngineLoop.RunUntil(() => returned != null, 600));

			// The match holds the turn as played: A attacks the foe from where it stands, B moves
			// within its range next to the foe, and the turn ends.
			List<IPlayerCommand> turn = match.turnActions.GetTurnCommands(0);
			Assert.Equal(3, turn.Count);
			AttackUnitPlayerCommand attack = Assert.IsType<AttackUnitPlayerCommand>(turn[0]);
			Assert.Equal(gruntA.uid, attack.selectedUnitUid);
			// No path: A attacks from the tile it stands on.
			Assert.Null(attack.pathUids);
			Assert.Equal(new List<int> { enemy.uid }, attack.targetUnitUids);
			Assert.Contains(enemy.currentTile, rangeOfA.attackableTiles);
			// 10 health less one hit of 3 damage at multiple 1.
			Assert.Equal(7, enemy.hp);

			// B's move is stored as a wait command for B.
			WaitUnitPlayerCommand wait = Assert.IsType<WaitUnitPlayerCommand>(turn[1]);
			Assert.Equal(gruntB.uid, wait.selectedUnitUid);
			// (2,1) is next to the foe. Reaching it from (0,1) costs 2, all of B's movement
			// points.
			Assert.Same(match.map.grid.GetTileAt(2, 1), gruntB.currentTile);
			Assert.Contains(gruntB.currentTile, rangeOfB.walkableTiles);
			Assert.True(gruntA.movedThisTurn && gruntB.movedThisTurn);

			Assert.IsType<EndTurnPlayerCommand>(turn[2]);
			// The end-turn command hands the turn back.
			Assert.False(spark.agentsTurn);
		}
	}
}
