/*
 * Declares an enumerable collection of weighted actions that also exposes its backing list and
 * supports adding and clearing.
 */
using System.Collections;
using System.Collections.Generic;

namespace RalveZa.Spark.Impl
{
    public interface IWeightedActionCollection : IEnumerable<IWeightedAction>
    {
        List<IWeightedAction> weightedActions { get; }
        void Add(IWeightedAction newWeightedAction);
        void Clear();
    }
}
