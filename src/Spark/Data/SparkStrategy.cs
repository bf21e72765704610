using System.Collections.Generic;
using UnityEngine;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// A way of playing the match, kept in the asset. GenerateStrategyData scores every tile of
	/// the map for it; the scored map generators then blend scoredStrategyMap, with their own
	/// weight, into each side's maps.
	/// </summary>
	public abstract class SparkStrategy : ScriptableObject
	{
		/// <summary>
		/// Null until GenerateStrategyData has run; afterwards normalized to 0..1 over every tile
		/// of the map.
		/// </summary>
		public ScoredMap scoredStrategyMap { get; private set; }

		public void GenerateStrategyData(SparkStrategyParams strategyParams)
		{
			MapModel map = strategyParams.currentMatch.map;
			ScoredMap scoredMap = new ScoredMap();
			for (int x = 0; x < map.width; x++)
			{
				for (int y = 0; y < map.height; y++)
				{
					TileModel tile = map.grid.GetTileAt(x, y);
					if (tile != null)
					{
						scoredMap[tile] = ScoreTile(tile, strategyParams);
					}
				}
			}
			// Normalized so that the strategy map weighs the same whatever the map size or unit
			// count; only the order of the tiles matters to the combiner.
			scoredStrategyMap = scoredMap.Normalize();
		}

		/// <summary>
		/// The raw interest of one tile for this strategy; any non-negative scale.
		/// </summary>
		protected abstract float ScoreTile(TileModel tile, SparkStrategyParams strategyParams);

		/// <summary>
		/// 1 on the target tile, falling off with grid distance: 1/2 next to it, 1/3 two tiles away.
		/// </summary>
		protected static float Proximity(TileModel tile, TileModel target)
		{
			if (target == null)
			{
				return 0f;
			}
			return 1f / (1f + tile.Distance(target));
		}

		/// <summary>
		/// Pull of the enemy units the AI can see, each weighted by its point value (at least 1).
		/// </summary>
		protected static float EnemyUnitPressure(TileModel tile, SparkStrategyParams strategyParams)
		{
			float score = 0f;
			if (strategyParams.enemyUnits == null)
			{
				return score;
			}
			foreach (UnitModel enemy in strategyParams.enemyUnits.enemyUnits)
			{
				if (enemy.IsAlive() && enemy.currentTile != null)
				{
					score += Proximity(tile, enemy.currentTile) * Mathf.Max(1, enemy.pointValue);
				}
			}
			return score;
		}

		/// <summary>
		/// Pull of the opponent's buildings; its HQs count three times.
		/// </summary>
		protected static float EnemyBasePull(TileModel tile, SparkStrategyParams strategyParams)
		{
			PlayerStateModel opponent = strategyParams.currentMatch.state.playerStates.GetOpponent(strategyParams.controllingPlayer);
			return opponent == null ? 0f : BuildingPull(tile, opponent.buildings);
		}

		/// <summary>
		/// Pull of the AI's own buildings; its HQs count three times.
		/// </summary>
		protected static float HomePull(TileModel tile, SparkStrategyParams strategyParams)
		{
			return BuildingPull(tile, strategyParams.controllingPlayer.buildings);
		}

		private static float BuildingPull(TileModel tile, List<BuildingModel> buildings)
		{
			float score = 0f;
			foreach (BuildingModel building in buildings)
			{
				// Building ids are matched without case: data writes "HQ", PlayerStateModel.GetHqs asks for "hq".
				float buildingWeight = string.Equals(building.id, UnitClassId.HQ, System.StringComparison.OrdinalIgnoreCase) ? 3f : 1f;
				score += Proximity(tile, building.currentTile) * buildingWeight;
			}
			return score;
		}
	}
}
