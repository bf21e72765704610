/*
 * Chooses the next action to execute. It fetches the weighted actions and think options, sorts the
 * actions by weight from highest to lowest, and cuts the list at the first end-turn node. The list
 * is then split into 3 clusters at the largest weight drops. If the top weight reaches the
 * threshold, each cluster instead holds only the top action. The cluster at the difficulty index
 * is picked, and its first action completes the request under Action scope, or null when nothing
 * is left.
 */
using System;
using System.Runtime.CompilerServices;

using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa.Spark.Impl {

    [SparkModule]
    public class SparkDifficultyBlackboardExpert : SparkBlackboardExpert<IWeightedAction> {
        protected override void PerformRequest(SparkBlackboardRequest<IWeightedAction> request) {
            var retriever = blackboard.CreateDataCollectionRetriever();
            retriever.AddKey(SparkBlackboardKeys.WeightedActions);
            retriever.AddKey(SparkBlackboardKeys.ThinkOptions);

            retriever.BeginRetrieving(OnAllDataRetrieved);
        }

        private void OnAllDataRetrieved(ISparkBlackboardDataCollectionRetriever sparkBlackboardDataCollectionRetriever) {
            var weightedActions = sparkBlackboardDataCollectionRetriever.GetData(SparkBlackboardKeys.WeightedActions);
            var thinkingOptions = sparkBlackboardDataCollectionRetriever.GetData(SparkBlackboardKeys.ThinkOptions);

            var weightedActionList = GetFilteredAndSortedActionList(weightedActions);
            var clusteredActionList = CreateClusteredList(weightedActionList, 3, thinkingOptions.threshold);
            var listBasedOnDifficulty = GetListBasedOnDifficulty(clusteredActionList, thinkingOptions.difficulty);
            var actionToExecute = GetRandomActionFromList(listBasedOnDifficulty);

            Complete(actionToExecute, SparkBlackboardStorageScope.Action);
        }

        private List<IWeightedAction> GetFilteredAndSortedActionList(IWeightedActionCollection actionCollection) {
            if (actionCollection.weightedActions.Count > 0) {
                var copyOfActions = new List<IWeightedAction>(actionCollection.weightedActions);
                
                // b compared to a sorts descending, so weights 2, 5, 3 become 5, 3, 2.
                copyOfActions.Sort((IWeightedAction a, IWeightedAction b) => b.weight.CompareTo(a.weight));

                // TakeWhile stops at the first end-turn node, so that node and every
                // lower-weighted action are dropped. If the top action ends the turn, the list is
                // empty.
                copyOfActions = copyOfActions.TakeWhile(action => !(action.associatedActionNode is RalveZa.Spark.Data.EndTurnSparkActionNode)).ToList();
                
                return copyOfActions;
            }
            
            return new List<IWeightedAction>();
        }

        private IWeightedAction GetRandomActionFromList(List<IWeightedAction> listOfActions) {
            // The first entry, the highest-weighted action of the chosen cluster, is returned, or
            // null for an empty cluster.
            return listOfActions.Count > 0 ? listOfActions[0] : null;
        }

        private List<IWeightedAction> GetListBasedOnDifficulty(List<List<IWeightedAction>> clustered, int difficulty) {
            // Difficulty indexes the clusters directly; an empty cluster list gives an empty list
            // instead.
            return clustered.Count > 0 ? clustered[difficulty] : new List<IWeightedAction>();
        }

        private List<List<IWeightedAction>> CreateClusteredList(List<IWeightedAction> list, int clusters, float threshold) {
            if (list == null) {
                throw new ArgumentNullException("list");
            }

			if (clusters < 0) {
				throw new ArgumentException("Cannot have negative number of clusters.", "clusters");
			}

			if (list.Count > 0) {
				var firstAction = list[0];
                // Because the list is sorted descending, the first action has the top weight.
                if (firstAction.weight >= threshold) {
                    var clusteredList = new List<List<IWeightedAction>>();
                    for (var i = 0; i < clusters; i++) {
                        clusteredList.Add(new List<IWeightedAction>(new IWeightedAction[] { firstAction }));
                    }
                    return clusteredList;
                }

            
				return InternalCreateClusteredList(list, clusters);
			}

			return new List<List<IWeightedAction>>();
		}

		private List<List<IWeightedAction>> InternalCreateClusteredList(List<IWeightedAction> list, int clusters) {
			if (list == null) {
				throw new ArgumentNullException("list");
			}

			if (clusters < 0) {
				throw new ArgumentException("Cannot have negative number of clusters.", "clusters");
			}

			var result = new List<List<IWeightedAction>>();

			// Splitting needs more actions than clusters and at least 2 clusters; otherwise every
			// cluster is a full copy of the list.
			if (list.Count > clusters && clusters > 1) {
				var indexNWeights = new List<WeightData>(list.Count);
				var minWeightDelta = Single.MaxValue;
				var maxWeightDelta = Single.MinValue;

				float lastWeight = list[0].weight;

				// The list is sorted descending, so each delta is zero or negative. For weights
				// 10, 8, 5, 4, 0 the deltas are -2, -3, -1 and -4, at indices 1 to 4.
				for (int i = 1; i < list.Count; i++) {
					float curWeight = list[i].weight;
					float deltaWeight = curWeight - lastWeight;
					if (deltaWeight > maxWeightDelta) {
						maxWeightDelta = deltaWeight;
					}
					if (deltaWeight < minWeightDelta) {
						minWeightDelta = deltaWeight;
					}
					lastWeight = curWeight;

					indexNWeights.Add(new WeightData(i, deltaWeight));
				}

				// normalize
				for (int i = 0; i < indexNWeights.Count; i++) {
                    // With min -4 and max -1, the deltas map to 2/3, 1/3, 1 and 0, so the largest
                    // drop becomes 0.
                    indexNWeights[i].weight = UnityEngine.Mathf.InverseLerp(minWeightDelta, maxWeightDelta, indexNWeights[i].weight);
				}

				indexNWeights.Sort((WeightData a, WeightData b) => {
					return a.weight.CompareTo(b.weight);
				});

				// Splitting uses the clusters lowest normalized deltas, the largest drops, as cut points.
				indexNWeights = indexNWeights.GetRange(0, clusters);

				// Re-sorting by index puts the cuts in list order. In the example the cuts at 4, 2
				// and 1 become 1, 2, 4.
				indexNWeights.Sort((WeightData a, WeightData b) => {
					return a.index.CompareTo(b.index);
				});

				int start = 0;
				for (int i = 0; i < clusters; i++) {
					// Each cluster runs from the previous cut up to the next one. The example
					// gives [10], [8] and [5, 4], and the actions from the last cut onward, here
					// [0], are in no cluster.
					result.Add(new List<IWeightedAction>(list.GetRange(start, indexNWeights[i].index - start)));
                    start = indexNWeights[i].index;
				}
			}
			else {
				for (int i = 0; i < clusters; i++) {
					result.Add(new List<IWeightedAction>(list));
				}
			}
			return result;
		}

        /// <summary>
        /// Pairs a list index with its weight delta, which the normalize step later overwrites in
        /// place.
        /// </summary>
        private class WeightData {
            public float weight;
            public int index;

            public WeightData(int index, float weight) {
                this.index = index;
                this.weight = weight;
            }
        }
    }
}
