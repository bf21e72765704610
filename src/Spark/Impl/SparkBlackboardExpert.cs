/*
 * Base for MonoBehaviour experts that answer blackboard requests for data type T. An expert works
 * on one request at a time, held in req. PerformRequest starts the work, and Complete stores the
 * result through the request, runs its callbacks and frees the expert.
 */
using UnityEngine;
using strange.extensions.injector.api;

namespace RalveZa.Spark.Impl {
    public abstract class SparkBlackboardExpert<T> : MonoBehaviour, ISparkBlackboardExpert {

		protected ISparkBlackboard blackboard;

		protected SparkBlackboardRequest<T> req;

		public virtual void InitSparkBlackboardExpert(ISparkBlackboard bboard) {
			blackboard = bboard;
			blackboard.RegisterExpert(typeof(T), this);
		}

		public bool ExecuteSparkBlackboardRequest(ISparkBlackboardRequest request) {
			// Returning false while busy makes the blackboard push the request back and retry it
			// later.
			if (req != null) {
				return false;
			}

			req = (SparkBlackboardRequest<T>)request;

			PerformRequest(req);

			return true;
		}

		public virtual void Clear(SparkBlackboardStorageScope scope) {
		}

		public virtual void Update() {}

		protected abstract void PerformRequest(SparkBlackboardRequest<T> request);

		protected void Complete(T data, SparkBlackboardStorageScope scope = SparkBlackboardStorageScope.None) {
			req.Complete(data, scope);
			// req is cleared only after the request has stored its data and run its callbacks.
			req = null;
		}
    }
}
