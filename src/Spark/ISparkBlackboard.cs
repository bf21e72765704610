/*
 * Declares the Spark blackboard, which stores typed data under keys with a lifetime scope and
 * delegates lookups to experts registered per type. It can also build a retriever that gathers
 * several keys before a single callback fires.
 */
using System;

namespace RalveZa.Spark
{
    /// <summary>
    /// Clear takes one of these scopes, so data stored under Action, Turn or Match can be dropped
    /// separately.
    /// </summary>
    public enum SparkBlackboardStorageScope
    {
        None,
        Action,
        Turn,
        Match
    }

    public interface ISparkBlackboard
    {
        void RegisterExpert(Type type, ISparkBlackboardExpert expert);

        void Update();

        /// <summary>
        /// The scope defaults to Match when omitted, and the call returns a value of the key's type
        /// T.
        /// </summary>
        T StoreData<T>(SparkBlackboardKey<T> key, T data, SparkBlackboardStorageScope scope = SparkBlackboardStorageScope.Match);

        /// <summary>
        /// RetrieveData delivers its value through a callback and may take optional parameters,
        /// whereas GetData returns its value directly.
        /// </summary>
        void RetrieveData<T>(SparkBlackboardKey<T> key, Action<T> callback, object parameters = null);

        T GetData<T>(SparkBlackboardKey<T> key);

        void Clear(SparkBlackboardStorageScope scope);

        ISparkBlackboardDataCollectionRetriever CreateDataCollectionRetriever();
    }

    public interface ISparkBlackboardDataCollectionRetriever
    {
        void AddKey<T>(SparkBlackboardKey<T> key);

        T GetData<T>(SparkBlackboardKey<T> key);

        /// <summary>
        /// Keys are added with AddKey; the callback passed here receives the retriever itself, so
        /// values are read back through its GetData.
        /// </summary>
        void BeginRetrieving(Action<ISparkBlackboardDataCollectionRetriever> onAllDataRetrieved);

        void Reset();
    }
}
