/*
 * Declares blackboard requests that carry a uid, a key, optional parameters and a data type, and
 * can read from BlackboardStorage. The generic form adds typed completion and callback
 * registration.
 */
using System;
using RalveZa.Spark.Impl;

namespace RalveZa.Spark
{
    public interface ISparkBlackboardRequest
    {
        int uid { get; }
        ISparkBlackboardKey key { get; }

        object parameters { get; }

        Type GetDataType();

        void RetrieveDataFromStorage(BlackboardStorage storage);
    }

    public interface ISparkBlackboardRequest<T> : ISparkBlackboardRequest
    {
        /// <summary>
        /// When omitted, the scope defaults to None.
        /// </summary>
        void Complete(T requestedData, SparkBlackboardStorageScope scope = SparkBlackboardStorageScope.None);
        void AddCallback(Action<T> callback);
    }
}
