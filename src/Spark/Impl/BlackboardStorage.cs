/*
 * Keeps blackboard values by key and records the scope each key was stored under. Clearing a scope
 * then removes the keys of that scope and of every lower-numbered scope. Store writes a value and
 * its scope entry, ContainsData and RetrieveData read values back, and Clear walks the scope enum
 * from 0 up to the given value.
 */
using System;
using System.Collections.Generic;

namespace RalveZa.Spark.Impl {
	public class BlackboardStorage {

		class StorageValue {
			public StorageValue(object val = null) {
				this.value = val;
			}

			public object value { get; private set; }
		}

		Dictionary<string, List<ISparkBlackboardKey>> scopeMap;
		Dictionary<ISparkBlackboardKey, StorageValue> storage;

		public BlackboardStorage() {
			this.storage = new Dictionary<ISparkBlackboardKey, StorageValue>();
			this.scopeMap = new Dictionary<string, List<ISparkBlackboardKey>>();
		}

		/// <summary>
		/// A store with scope None is dropped before it reaches the dictionary, so that data is
		/// never cached. A key stored again under another scope stays listed under both scopes.
		/// </summary>
		public void Store<T>(SparkBlackboardKey<T> key, object data, SparkBlackboardStorageScope scope) {
			// set
			if (scope == SparkBlackboardStorageScope.None) {
				return;
			}

			// Assigning by indexer overwrites any earlier value for the same key instead of
			// throwing.
			storage[key] = new StorageValue(data);

			// scope map
			if (!scopeMap.ContainsKey(scope.ToString())) {
				scopeMap[scope.ToString()] = new List<ISparkBlackboardKey>();
			}

			// The Contains check keeps each key listed at most once per scope, however often it is
			// stored.
			if (!scopeMap[scope.ToString()].Contains(key)) {
				scopeMap[scope.ToString()].Add(key);
			}
		}

		public bool ContainsData(ISparkBlackboardKey key) {
			return this.storage.ContainsKey(key);
		}

		public T RetrieveData<T>(SparkBlackboardKey<T> key) {
			if (!storage.ContainsKey(key)) {
				Logger.Error(string.Format("Could not find data with key '{0}'", key.id));
				return default(T);
			}

			// The value is held as object, so this cast throws if the stored value does not fit T.
			return (T)storage[key].value;
		}

		public void Clear(SparkBlackboardStorageScope scope) {
			var storageScopeEnd = (int)scope;

			// Scopes are matched by their ToString name, the same text Store used. Clearing a
			// scope whose int value is 2 empties scopes 0, 1 and 2.
			for (var i = 0; i <= storageScopeEnd; ++i) {
				var scopeCheck = ((SparkBlackboardStorageScope)i).ToString();

				if (scopeMap.ContainsKey(scopeCheck)) {
					for (var j = 0; j < scopeMap[scopeCheck].Count; ++j) {
						var key = scopeMap[scopeCheck][j];
						storage.Remove(key);
					}
					scopeMap[scopeCheck].Clear();
				}
			}
		}
	}
}
