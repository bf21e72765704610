/*
 * Central blackboard through which callers request keyed data with a callback. Stored data is
 * answered at once. Otherwise a request is queued, and Update hands it to the expert registered
 * for its data type. A request whose expert is busy, or whose type has no expert, is pushed back
 * for the next Update. Requests for a key that is already pending, but with other parameters, wait
 * in a side queue, so the main stack holds at most one request per key. Clear drops all pending
 * work, clears scoped storage and tells every expert.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace RalveZa.Spark.Impl {
	public class SparkBlackboard : ISparkBlackboard {
		/// <summary>
		/// One expert per data type; registering the same type again replaces the earlier expert.
		/// </summary>
		Dictionary<Type, ISparkBlackboardExpert> registeredExperts;
		protected readonly BlackboardStorage storage;

		Stack<ISparkBlackboardRequest> requests;

		// keys that are already being queried, need to be added once the processing queue is emptyed
		Queue<ISparkBlackboardRequest> duplicateKeyReqeusts;
		Queue<ISparkBlackboardRequest> processingRequests;

		int nextRequestUid = 0;

		public SparkBlackboard() {
			this.registeredExperts = new Dictionary<Type, ISparkBlackboardExpert>();
			this.storage = new BlackboardStorage();
			this.requests = new Stack<ISparkBlackboardRequest>();
			this.duplicateKeyReqeusts = new Queue<ISparkBlackboardRequest>();
			this.processingRequests = new Queue<ISparkBlackboardRequest>();
		}

		public void RegisterExpert(Type type, ISparkBlackboardExpert expert) {
			this.registeredExperts[type] = expert;
		}

		/// <summary>
		/// The same data is returned so callers can store and use it in one expression.
		/// </summary>
		public T StoreData<T>(SparkBlackboardKey<T> key, T data, SparkBlackboardStorageScope scope) {
			storage.Store(key, data, scope);

			return data;
		}

		public void RetrieveData<T>(SparkBlackboardKey<T> key, Action<T> callback, object parameters = null) {
			// Cached data runs the callback right away, before RetrieveData returns.
			if (storage.ContainsData(key)) {
				callback.Invoke(storage.RetrieveData(key));
				return;
			}

			// check for existing request...
			var sparkBlackboardRequest = FindExistingRequest<T>(key, parameters);
			
			// Callers asking for the same key with equal parameters share one request, and each of
			// their callbacks runs when it completes.
			if (sparkBlackboardRequest == null) {
				// create request
				sparkBlackboardRequest = new SparkBlackboardRequest<T>(nextRequestUid++, key, this, parameters);
				// If key K with parameters A is already on the stack, a new request for K with
				// parameters B waits in the duplicate queue.
				if (requests.FirstOrDefault((r) => r.key == key) == null) {
					this.requests.Push(sparkBlackboardRequest);
				}
				else {
					duplicateKeyReqeusts.Enqueue(sparkBlackboardRequest);
				}
			}

			// add callback to request
			sparkBlackboardRequest.AddCallback(callback);
		}

		/// <summary>
		/// Parameters match when both are null or Equals says so. The cast assumes every request
		/// for the key was made with the same T.
		/// </summary>
		SparkBlackboardRequest<T> FindExistingRequest<T>(ISparkBlackboardKey key, object parameters) {
			foreach (var r in requests) {
				if (r.key == key) {
					if ((parameters == null && r.parameters == null) ||
						(parameters != null && r.parameters != null && parameters.Equals(r.parameters))) {

						return (SparkBlackboardRequest<T>)r;
					}
				}
			}
			foreach (var r in duplicateKeyReqeusts) {
				if (r.key == key) {
					if ((parameters == null && r.parameters == null) ||
						(parameters != null && r.parameters != null && parameters.Equals(r.parameters))) {

						return (SparkBlackboardRequest<T>)r;
					}
				}
			}

			return null;
		}

		public T GetData<T>(SparkBlackboardKey<T> key) {
			return storage.RetrieveData(key);
		}

		public void Update() {
			// processingRequests is a scratch queue that is reused twice in each Update.
			processingRequests.Clear();

			if (requests.Count > 0) {
				// process requests
				while (requests.Count > 0) {
					// Popping the stack into the queue puts the newest requests first in this
					// pass.
					processingRequests.Enqueue(requests.Pop());
				}

				while (processingRequests.Count > 0) {
					var request = processingRequests.Dequeue();
					// if data key is in storage
					if (storage.ContainsData(request.key)) {
						// Data already stored, for example by an expert completing earlier in this
						// pass, is answered from storage. The request is not pushed back, so it
						// ends here.
						request.RetrieveDataFromStorage(this.storage);
					}
					// if data is request type is registered
					else if (registeredExperts.ContainsKey(request.GetDataType())) {
						var expert = registeredExperts[request.GetDataType()];
						// if not already servicing request
						if (!expert.ExecuteSparkBlackboardRequest(request)) {
							// put it back in the query
							requests.Push(request);
						}
					}
					// unknown request... put back on the stack...
					else {
						requests.Push(request);
					}
				}

				// dequeue duplcate key requests back onto the standard request queue
				while (duplicateKeyReqeusts.Count > 0) {
					processingRequests.Enqueue(duplicateKeyReqeusts.Dequeue());
				}

				// A waiting duplicate moves onto the stack only once no request for its key is
				// there; otherwise it goes back into the duplicate queue.
				while (processingRequests.Count > 0) {
					var request = processingRequests.Dequeue();
					if (requests.FirstOrDefault((r) => r.key == request.key) == null) {
						requests.Push(request);
					}
					else {
						duplicateKeyReqeusts.Enqueue(request);
					}
				}
			}
		}

		public void Clear(SparkBlackboardStorageScope scope) {
			// Pending requests are dropped whatever the scope, and their callbacks are never run.
			requests.Clear();
			duplicateKeyReqeusts.Clear();

			storage.Clear(scope);

			foreach (var e in registeredExperts.Values)
			{
				e.Clear(scope);
			}
		}

		public ISparkBlackboardDataCollectionRetriever CreateDataCollectionRetriever() {
			// Retrievers draw their uid from the same counter as requests.
			return new SparkBlackboardDataCollectionRetriever(nextRequestUid++, this);
		}
	}
}
