/*
 * Builds a scored map for a player against an opponent. Each side gets a weighted mix of every
 * configured collector plus the shared strategy map, and the configured algorithm merges the two
 * sides.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	public class ScoredMapGenerator : ScriptableObject
	{

		public ScoredMapAlgorithm scoredMapAlgorithm;
		public float strategyMapWeight;
		public List<ScoredMapDataCollector> dataCollectors = new List<ScoredMapDataCollector>();

		public int strategyIterations;

		public void Init(string name)
		{
			this.name = name;
			hideFlags = HideFlags.HideInHierarchy;
		}

		//This generates a scored map.
		public ScoredMap GenerateScoredMap(MapModel map, PlayerStateModel player, PlayerStateModel opponent,
			ScoredMap strategyMap)
		{
			// Without collectors or an algorithm, logs an error and returns an empty scored map.
			if (dataCollectors == null || dataCollectors.Count == 0 || scoredMapAlgorithm == null)
			{
				Logger.Error("Scored map '" + name + "' is not configured correctly!");
				return new ScoredMap();
			}

			ScoredMap playerScoredMap = CreatePlayerScoredMap(map, player, strategyMap);
			ScoredMap opponentScoredMap = CreatePlayerScoredMap(map, opponent, strategyMap);

			return new ScoredMapCombiner(map).CreateCombinedMap(playerScoredMap, opponentScoredMap, scoredMapAlgorithm);
		}

		private ScoredMap CreatePlayerScoredMap(MapModel map, PlayerStateModel player, ScoredMap strategyMap)
		{
			List<ScoredMap> playerMaps = new List<ScoredMap>();
			List<float> mapWeights = new List<float>();
			foreach (ScoredMapDataCollector dataCollector in dataCollectors)
			{
				playerMaps.Add(dataCollector.ScoreMap(map, player));
				mapWeights.Add(dataCollector.weight);
			}
			// The strategy map goes last with its own weight, keeping both lists index-aligned.
			// For collector weights 1 and 2 and a strategyMapWeight of 0.5, the weights are 1, 2,
			// 0.5.
			playerMaps.Add(strategyMap);
			mapWeights.Add(strategyMapWeight);

			return new ScoredMapCombiner(map).CreateCombinedMap(playerMaps, mapWeights);
		}

	}
}
