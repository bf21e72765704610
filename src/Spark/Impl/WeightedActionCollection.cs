/*
 * List-backed collection of weighted actions that the weighted action generator fills, weights and
 * later walks to return entries to pools.
 */
using System.Collections;
using System.Collections.Generic;

namespace RalveZa.Spark.Impl {

    public class WeightedActionCollection : IWeightedActionCollection {

        public List<IWeightedAction> weightedActions { get; private set; }

        public WeightedActionCollection() {
            weightedActions = new List<IWeightedAction>();
        }
        
        /// <summary>
        /// The non-generic enumerator forwards to the list's, so both give items in insertion
        /// order.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        public void Add(IWeightedAction newWeightedAction) {
            weightedActions.Add(newWeightedAction);
        }

        public IEnumerator<IWeightedAction> GetEnumerator() {
            return weightedActions.GetEnumerator();
        }

        public void Clear() {
            weightedActions.Clear();
        }
        
    }
}
