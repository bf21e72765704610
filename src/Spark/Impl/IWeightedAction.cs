/*
 * Declares a weighted AI action tied to an action node and its params. The weight is a read-only
 * property next to a void CalculateWeight, and the commands come as a list.
 */
using System.Collections.Generic;
using RalveZa.Spark.Data;

namespace RalveZa.Spark.Impl
{
    public interface IWeightedAction
    {
        float weight { get; }
        SparkActionNode associatedActionNode { get; }
        SparkActionParams associatedActionParams { get; }
        List<IPlayerCommand> GetAssociatedPlayerCommand();

        void CalculateWeight();
    }
}
