/*
 * One pending lookup for a key and optional parameters, holding every callback waiting on it.
 * Complete stores the result in the blackboard under the given scope and runs the callbacks.
 * RetrieveDataFromStorage runs them with the value already stored.
 */
using System;
using System.Collections.Generic;

namespace RalveZa.Spark.Impl {
	public class SparkBlackboardRequest<T> : ISparkBlackboardRequest, ISparkBlackboardRequest<T> {

		public int uid { get; private set; }

		ISparkBlackboard bb;
		SparkBlackboardKey<T> bbKey;

		List<Action<T>> onComplete;

		public object parameters { get; private set; }

		public ISparkBlackboardKey key {
			get {
				return (bbKey as ISparkBlackboardKey);
			}
		}

		public SparkBlackboardRequest(int uid, SparkBlackboardKey<T> k, ISparkBlackboard blackboard, object parameters = null) {
			this.uid = uid;
			this.onComplete = new List<Action<T>>();

			this.bb = blackboard;
			this.bbKey = k;
			this.parameters = parameters;
		}

		public void Complete(T requestedData, SparkBlackboardStorageScope scope = SparkBlackboardStorageScope.None) {
			// Storing first lets later lookups for the key hit storage; with scope None nothing is
			// kept.
			bb.StoreData(bbKey, requestedData, scope);

			// Callbacks run in the order they were added.
			onComplete.ForEach(c => c.Invoke(requestedData));
		}

		public Type GetDataType() {
			return typeof(T);
		}

		public void RetrieveDataFromStorage(BlackboardStorage storage) {
			onComplete.ForEach(c => c.Invoke(storage.RetrieveData(bbKey)));
		}

		public void AddCallback(Action<T> callback) {
			this.onComplete.Add(callback);
		}
	}
}
