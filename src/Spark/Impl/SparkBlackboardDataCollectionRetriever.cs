/*
 * Gathers several blackboard values, then runs one callback. Each AddKey requests a key and, once
 * the data arrives, stores it and removes the key from the pending list. BeginRetrieving saves the
 * callback and fires it as soon as no keys are pending. That can happen at once if every key was
 * answered from storage. Keys must be added before BeginRetrieving; Reset returns the retriever to
 * that unstarted state.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Runtime.CompilerServices;

namespace RalveZa.Spark.Impl {
	public class SparkBlackboardDataCollectionRetriever : ISparkBlackboardDataCollectionRetriever {

		public int uid { get; private set; }

		Dictionary<ISparkBlackboardKey, object> retrievedData;
		Action<ISparkBlackboardDataCollectionRetriever> callback;
		List<ISparkBlackboardKey> keys;
		ISparkBlackboard bb;
		bool started;

		public SparkBlackboardDataCollectionRetriever(int uid, ISparkBlackboard blackboard) {
			this.uid = uid;

			if (blackboard == null) {
				throw new System.ArgumentNullException("blackboard");
			}
			bb = blackboard;

			this.Reset();
		}

		public void AddKey<T>(SparkBlackboardKey<T> key) {
			if (started) {
				throw new Exception("Cannot add key after begun retrieving");
			}

			// Requesting a key twice would register a second callback for the same key, so a
			// duplicate is ignored.
			if (keys.Contains(key)) {
				// already requested, requesting again could cause infinite loop
				return;
			}

			keys.Add(key);

			Debug("Added key '" + key.id);

			// If the data is already stored, this callback runs inside AddKey. CheckCompleteness
			// then does nothing, because retrieving has not started.
			bb.RetrieveData(key, (bbData) => {
				retrievedData[key] = bbData;
				keys.Remove(key);
				Debug("Got data for '" + key.id);

				this.CheckCompleteness();
			});
		}

		public T GetData<T>(SparkBlackboardKey<T> key) {
			// Dictionary lookup, so a key that has not been retrieved throws KeyNotFoundException.
			return (T)retrievedData[key];
		}

		public void BeginRetrieving(Action<ISparkBlackboardDataCollectionRetriever> onAllDataRetrieved) {
			if (onAllDataRetrieved == null) {
				throw new ArgumentNullException("onAllDataRetrieved");
			}

			callback = onAllDataRetrieved;
			this.started = true;

			// This check covers the case where every key was already answered during AddKey.
			this.CheckCompleteness();
		}

		public void Reset() {
			Debug("Resetting");

			retrievedData = new Dictionary<ISparkBlackboardKey, object>();
			keys = new List<ISparkBlackboardKey>();
			callback = null;
			started = false;
		}

		void CheckCompleteness() {
			if (started) {
				Debug("Retriever remaining: " + keys.Count);
				
				if (keys.Count == 0) {
					Debug("Complete!");

					callback((ISparkBlackboardDataCollectionRetriever)this);
				}
			}
		}

		/// <summary>
		/// The body is empty, so the status text passed in is discarded.
		/// </summary>
		void Debug(string status) {
		}
	}
}
