using System.Collections.Generic;
using RalveZa.Spark;
using RalveZa.Spark.Data;
using RalveZa.Spark.Impl;
using UnityEngine;
using Xunit;

namespace RalveZa.Tests
{
	/// <summary>
	/// The Spark AI on a small board: one rule per node family, and the strategies.
	/// </summary>
	public class SparkTests
	{
		/// <summary>
		/// Builds a node with its input slots as the editor would, each slot holding the given
		/// default value (nothing wired).
		/// </summary>
		internal static T Node<T>(params object[] values) where T : SparkNode
		{
			T node = ScriptableObject.CreateInstance<T>();
			node.Init(typeof(T).Name);
			List<SparkNodeInputSlotSetup> setups = node.GenerateInputSlots();
			for (int i = 0; i < setups.Count; i++)
			{
				BaseSparkNodeInputSlot slot = (BaseSparkNodeInputSlot) ScriptableObject.CreateInstance(typeof(SparkNodeInputSlot<>).MakeGenericType(setups[i].GetInputSlotType()));
				slot.Init(node, setups[i]);
				// Slots beyond the given values keep their setup default.
				if (i < values.Length)
				{
					// The value is set by reflection since the slot type is known only at run
					// time. The boxed value must match that type: pass 7f, not 7, to a float slot,
					// or SetValue throws.
					slot.GetType().GetField("value").SetValue(slot, values[i]);
				}
				node.inputSlots.Add(slot);
			}
			return node;
		}

		internal static JustFloatSparkNode Constant(float value)
		{
			JustFloatSparkNode node = Node<JustFloatSparkNode>();
			node.value = value;
			// Gives the constant an output slot so it can be wired into another node's input.
			node.outputSlot = ScriptableObject.CreateInstance<FloatOutputSlot>().Init(node, node.GenerateOutputSlot());
			return node;
		}

		/// <summary>
		/// A 5x1 strip: player 0 ("ai") with its HQ at x=0 and a grunt at x=1, player 1 ("foe")
		/// with its HQ at x=4 and a grunt at x=3.
		/// </summary>
		static MatchModel Board(out PlayerStateModel ai, out PlayerStateModel foe)
		{
			MatchModel match = new MatchModel(new MatchVO { match_id = "m", state = "inprogress", match_type = "pve", players = new List<PlayerVO>() }, new MapVO { size = new Point2(5, 1) });
			for (int x = 0; x < 5; x++)
			{
				// Each tile's id equals its x.
				match.map.grid.AddTile(new TileModel(x, x, 0));
			}
			ai = new PlayerStateModel("ai", new PlayerStateVO { funds = 300 }, null);
			foe = new PlayerStateModel("foe", new PlayerStateVO(), null);
			match.state.playerStates.Add(ai);
			match.state.playerStates.Add(foe);
			AddHq(match, ai, 0, 100);
			AddHq(match, foe, 4, 101);
			AddUnit(match, ai, 1, 1);
			AddUnit(match, foe, 3, 2);
			return match;
		}

		static void AddHq(MatchModel match, PlayerStateModel owner, int x, int uid)
		{
			// The 5000 offset keeps building uids apart from the grunts' 1 and 2. hp_max 20 is the
			// capture value read back below.
			UnitModel hqUnit = new UnitModel(new UnitVO { uid = 5000 + uid, id = "hq_unit", hp_max = 20 });
			hqUnit.isBuilding = true;
			BuildingModel hq = new BuildingModel(new TerrainVO { id = "HQ", type = "building" }, hqUnit);
			hq.currentTile = match.map.grid.GetTileAt(x, 0);
			// The building is the tile's terrain, so the tile reads as the HQ.
			hq.currentTile.terrain = hq;
			owner.AddBuilding(hq);
		}

		static UnitModel AddUnit(MatchModel match, PlayerStateModel owner, int x, int uid)
		{
			UnitModel unit = new UnitModel(new UnitVO { uid = uid, id = "grunt_1", hp_max = 10, move_points = 2, point_value = 1 });
			unit.currentTile = match.map.grid.GetTileAt(x, 0);
			// Unit and tile point to each other; the intel nodes find the board from either side.
			unit.currentTile.unit = unit;
			owner.AddUnit(unit);
			return unit;
		}

		static ISparkBlackboard Sensors(MatchModel match, PlayerStateModel ai, PlayerStateModel foe)
		{
			SparkBlackboard sensors = new SparkBlackboard();
			sensors.StoreData(SparkSensorDataKeys.CurrentMatch, match, SparkBlackboardStorageScope.Turn);
			sensors.StoreData(SparkSensorDataKeys.ControllingPlayer, ai, SparkBlackboardStorageScope.Turn);
			// The enemy list is a copy of the foe's units.
			sensors.StoreData(SparkSensorDataKeys.EnemyUnits, new EnemyUnitsSensorData(new List<UnitModel>(foe.units)), SparkBlackboardStorageScope.Turn);
			return sensors;
		}

		[Fact]
		public void FormulaNodesComputeTheirCurves()
		{
			// 7 clamped into [0, 5].
			Assert.Equal(5f, Node<ClampSparkNode>(7f, 0f, 5f).GetValue());
			// 3 to the power 2.
			Assert.Equal(9f, Node<PowCurveSparkNode>(3f, 2f).GetValue());
			// Dividing by zero gives 0.
			Assert.Equal(0f, Node<Division>(4f, 0f).GetValue());
			Assert.Equal(0.75f, Node<DecClampedParabolaSparkNode>(5f, 10f).GetValue(), 4);
			// 0.2 is under the 0.5 threshold, so the gate gives 0.
			Assert.Equal(0f, Node<GateMinThreshSparkNode>(0.2f, 0.5f).GetValue());

			// A list slot adds up every node wired into it.
			SumSparkNode sum = Node<SumSparkNode>();
			foreach (float value in new[] { 2f, 3f, 4f })
			{
				sum.inputSlots[0].outputSlotConnections.Add(Constant(value).outputSlot);
			}
			Assert.Equal(9f, sum.GetValue());
			// Enumerating the sum yields the three nodes wired into it.
			Assert.Equal(3, new List<SparkNode>(sum).Count);
		}

		[Fact]
		public void IntelNodesReadTheBoardThroughTheSensors()
		{
			PlayerStateModel ai, foe;
			MatchModel match = Board(out ai, out foe);
			ISparkBlackboard sensors = Sensors(match, ai, foe);

			ClosestEnemyUnitSparkNode closest = Node<ClosestEnemyUnitSparkNode>(match.map.grid.GetTileAt(0, 0));
			closest.sensorData = sensors;
			// From x=0 to the foe's grunt at x=3 is 3.
			Assert.Equal(3f, closest.GetValue());

			EnemyBaseSparkNode enemyBase = Node<EnemyBaseSparkNode>();
			enemyBase.sensorData = sensors;
			Assert.Same(foe.buildings[0], enemyBase.GetValue());

			// The HQ unit's hp_max.
			Assert.Equal(20f, Node<MaxCaptureHpSparkNode>(foe.buildings[0]).GetValue());

			// With no enemy in sight the distance is the "far away" constant.
			sensors.StoreData(SparkSensorDataKeys.EnemyUnits, new EnemyUnitsSensorData(new List<UnitModel>()), SparkBlackboardStorageScope.Turn);
			Assert.Equal(SparkNode<float>.BIG_FLOAT, closest.GetValue());
		}

		[Fact]
		public void LogicAndPropertyNodesMeasureAndConvert()
		{
			PlayerStateModel ai, foe;
			MatchModel match = Board(out ai, out foe);

			// From x=0 to x=4.
			Assert.Equal(4f, Node<DistanceSparkNode>(match.map.grid.GetTileAt(0, 0), match.map.grid.GetTileAt(4, 0)).GetValue());
			UnitModel grunt = ai.units[0];
			grunt.activeRange = new UnitRange(new TileModelCollection(grunt.currentTile), new TileModelCollection(match.map.grid.GetTileAt(2, 0)));
			Assert.Equal(1f, Node<IsTileInAttackRangeSparkNode>(grunt, match.map.grid.GetTileAt(2, 0)).GetValue());
			// The range lists only (2,0) as attackable, so (3,0) scores 0 even though the foe's
			// grunt stands there.
			Assert.Equal(0f, Node<IsTileInAttackRangeSparkNode>(grunt, match.map.grid.GetTileAt(3, 0)).GetValue());

			Assert.Equal("grunt_1", Node<UnitModelToUnitTypeSparkNode>(grunt).GetValue());
			Assert.Same(match.map.grid.GetTileAt(4, 0), Node<BuildingModelToTileSparkNode>(foe.buildings[0]).GetValue());
			// Counts the list's entries whoever owns them.
			Assert.Equal(2f, Node<UnitCountSparkNode>(new List<UnitModel> { grunt, foe.units[0] }).GetValue());
		}

		[Fact]
		public void StrategiesPullTowardsTheirSideOfTheMap()
		{
			PlayerStateModel ai, foe;
			MatchModel match = Board(out ai, out foe);
			SparkStrategyParams strategyParams = new SparkStrategyParams
			{
				controllingPlayer = ai,
				currentMatch = match,
				enemyUnits = new EnemyUnitsSensorData(foe.units)
			};
			TileModel home = match.map.grid.GetTileAt(0, 0);
			TileModel enemyHome = match.map.grid.GetTileAt(4, 0);

			SparkAllInStrategy allIn = ScriptableObject.CreateInstance<SparkAllInStrategy>();
			allIn.GenerateStrategyData(strategyParams);
			// The foe's HQ tile is the top of the normalized range.
			Assert.Equal(1f, allIn.scoredStrategyMap[enemyHome]);
			// Scores are normalized over a range that always holds 0, so home is low, not 0.
			Assert.True(allIn.scoredStrategyMap[home] < allIn.scoredStrategyMap[match.map.grid.GetTileAt(2, 0)]);

			DefensiveStrategy defensive = ScriptableObject.CreateInstance<DefensiveStrategy>();
			defensive.GenerateStrategyData(strategyParams);
			// The defensive strategy mirrors the all-in one: home scores 1, and scores fall
			// towards the foe.
			Assert.Equal(1f, defensive.scoredStrategyMap[home]);
			Assert.True(defensive.scoredStrategyMap[enemyHome] < defensive.scoredStrategyMap[match.map.grid.GetTileAt(2, 0)]);

			// The strategy node reads the scored maps the strategy step left on the sensors.
			ScoredMapData maps = new ScoredMapData();
			// The map's name must match the one the node is given.
			maps.AddScoredMap("Tension", allIn.scoredStrategyMap);
			ISparkBlackboard sensors = Sensors(match, ai, foe);
			sensors.StoreData(SparkSensorDataKeys.InfluenceMap, maps, SparkBlackboardStorageScope.Action);
			ScoredMapSparkNode mapNode = Node<ScoredMapSparkNode>(enemyHome, "Tension");
			mapNode.sensorData = sensors;
			Assert.Equal(1f, mapNode.GetValue());
		}
	}
}
