/*
 * Base for hidden ScriptableObject rules that merge a player's and an opponent's tile score into
 * one.
 */
using UnityEngine;

namespace RalveZa.Spark.Data
{
    public abstract class ScoredMapAlgorithm : ScriptableObject
    {
        public void Init(string algoName)
        {
            name = algoName;
            hideFlags = HideFlags.HideInHierarchy;
        }

        public abstract float GetScore(float playerMap, float opponentMap);
    }
}
