/*
 * Named rules for merging a player's and an opponent's score on one tile. Each rule is tagged with
 * an id through ScoredMapAlgorithmAttribute, which exposes that id through INamedAttribute.
 */
using UnityEngine;
using System;

namespace RalveZa.Spark.Data
{
    public class ScoredMapAlgorithmAttribute : Attribute, INamedAttribute
    {
        public ScoredMapAlgorithmAttribute(string id)
        {
            this.id = id;
        }
        public string id { get; private set; }
    }

    [ScoredMapAlgorithmAttribute("Player")]
    public class PlayerOnlyMapAlgorithm : ScoredMapAlgorithm
    {
        public override float GetScore(float playerMap, float opponentMap)
        {
            return playerMap;
        }
    }

    [ScoredMapAlgorithmAttribute("Enemy")]
    public class EnemyOnlyMapAlgorithm : ScoredMapAlgorithm
    {
        public override float GetScore(float playerMap, float opponentMap)
        {
            return opponentMap;
        }
    }

    [ScoredMapAlgorithmAttribute("PlayerInfluence")]
    public class PlayerInfluenceMapAlgorithm : ScoredMapAlgorithm
    {
        public override float GetScore(float playerMap, float opponentMap)
        {
            // Positive where the player leads: 5 and 2 give 3, while 2 and 5 give -3.
            return playerMap - opponentMap;
        }
    }

    [ScoredMapAlgorithmAttribute("EnemyInfluence")]
    public class EnemyInfluenceMapAlgorithm : ScoredMapAlgorithm
    {
        public override float GetScore(float playerMap, float opponentMap)
        {
            return opponentMap - playerMap;
        }
    }

    [ScoredMapAlgorithmAttribute("Tension")]
    public class TensionMapAlgorithm : ScoredMapAlgorithm
    {
        public override float GetScore(float playerMap, float opponentMap)
        {
            // High wherever either side is strong, and highest where both are.
            return playerMap + opponentMap;
        }
    }

    [ScoredMapAlgorithmAttribute("Vulnerability")]
    public class VulnerabilityMapAlgorithm : ScoredMapAlgorithm
    {
        public override float GetScore(float playerMap, float opponentMap)
        {
            // Equals twice the smaller score: 3 and 5 give 8 - 2 = 6. A tile scores high only when
            // both sides are strong there.
            return playerMap + opponentMap - Mathf.Abs(playerMap - opponentMap);
        }
    }

}
