/*
 * Runs operations as Unity coroutines on the owning MonoBehaviour, so their lifetime ends with
 * StopAllCoroutines in Stop or Destroy. It also exposes a shared ParallelOperationQueue for work
 * started through ExecuteOnMain. Bare enumerators are wrapped in SerialOperation before they run,
 * while IEnumerable inputs are started from their own GetEnumerator. The paused flag has no effect
 * here. PausableOperation reads it through IsPaused and skips steps while it is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
	public class BehaviorOperationExecutor : MonoBehaviour, IOperationExecutor
	{
		private OperationQueue _mainQueue;
		public bool paused { get; set; }
		public OperationQueue mainQueue {
			get {return _mainQueue;}
		}

		protected virtual void Awake(){
			paused = false;
			_mainQueue = new ParallelOperationQueue();
		}

		public void ExecuteOnMain(IEnumerable operation) {
			_mainQueue.Start(operation);
		}

		public void ExecuteOnMain(IEnumerator operation) {
			_mainQueue.Start(operation);
		}

		public void Execute(IEnumerable operation){
			StartCoroutine(operation.GetEnumerator());
		}

		public void Execute(IEnumerator operation){
			StartCoroutine(new SerialOperation(operation));
		}

		/// <summary>
		/// Drains the enumerator inside this one call with no frame yields, so the caller blocks
		/// until MoveNext returns false.
		/// </summary>
		public void ExecuteSync(IEnumerable operation) {
			IEnumerator enumerator = operation.GetEnumerator();
			while(enumerator.MoveNext()) {}
		}

		public void ExecuteSync(IEnumerator operation) {
			IEnumerator enumerator = new SerialOperation(operation);
			while(enumerator.MoveNext()) {}
		}

		public IEnumerator ExecuteYieldable(IEnumerable operation) {
			yield return StartCoroutine(operation.GetEnumerator());
		}

		/// <summary>
		/// Yields null once per inner step, so a coroutine that yields on this advances the wrapped
		/// operation by one step per frame.
		/// </summary>
		public IEnumerator ExecuteYieldable(IEnumerator operation) {
			IEnumerator executedOperation = new SerialOperation(operation);
			while(executedOperation.MoveNext()) {
				yield return null;
			}
		}

		public void ExecutePausable(IEnumerable operation){
			ExecutePausable(operation.GetEnumerator());
		}

		public void ExecutePausable(IEnumerator operation){
			PausableOperation pausableOperation = new PausableOperation(operation);
			StartCoroutine(pausableOperation);
		}

		/// <summary>
		/// The serial queue finishes first before second begins, and the queue is then run as a
		/// coroutine through Execute.
		/// </summary>
		public void ExecuteAfter(IEnumerator first, IEnumerator second) {
			SerialOperationQueue serialOperationQueue = new SerialOperationQueue();
			serialOperationQueue.Add(new SerialOperation(first));
			serialOperationQueue.Add(new SerialOperation(second));

			Execute(serialOperationQueue);
		}

		public void ExecuteWithDelay(IEnumerator operation, float seconds){
			StartCoroutine(ExecuteWithDelayEnumerator(operation, seconds));
		}

		private IEnumerator ExecuteWithDelayEnumerator(IEnumerator operation, float seconds){
			yield return new WaitForSeconds(seconds);
			StartCoroutine(operation);
		}

		/// <summary>
		/// With immediate set, the operation is started now and the repeat loop is also started.
		/// The loop's first rerun comes after one full wait of frequency seconds.
		/// </summary>
		public void ExecuteRepeatable(IEnumerator operation, float frequency, bool immediate)
		{
			if (immediate)
			{
				StartCoroutine(operation);
			}

			if (operation is WWWOperation)
			{
				StartCoroutine(ExecuteRepeatableWWW(operation as WWWOperation, frequency));
			}
			else
			{
				StartCoroutine(ExecuteRepeatableEnumerator(operation, frequency));
			}
			
		}

		/// <summary>
		/// Loops until the coroutines are stopped, waiting frequency seconds and then running the
		/// operation to its end before the next wait. A WWWOperation is reset before each rerun.
		/// </summary>
		private IEnumerator ExecuteRepeatableEnumerator(IEnumerator operation, float frequency)
		{
			while (true)
			{
				yield return new WaitForSeconds(frequency);
				if (operation is WWWOperation)
				{
					operation.Reset();
				}
				yield return StartCoroutine(operation);
			}
		}

		/// <summary>
		/// The cancel flag is checked only before each wait, so setting it ends the loop after the
		/// current run and never interrupts a run.
		/// </summary>
		private IEnumerator ExecuteRepeatableWWW(WWWOperation operation, float frequency)
		{
			while (!operation.cancel)
			{
				yield return new WaitForSeconds(frequency);
				operation.Reset();
				yield return StartCoroutine(operation);
			}
		}

		public void PauseExecution() {
			paused = true;
		}

		public void ResumeExecution() {
			paused = false;
		}

		public void Stop()
		{
			StopAllCoroutines();
		}

		/// <summary>
		/// Stops every coroutine before dropping the main queue, so nothing keeps stepping a queue
		/// that is no longer referenced.
		/// </summary>
		public void Destroy() {
			Stop();
			_mainQueue = null;
		}
		public bool IsPaused() {
			return paused;
		}
	}
}
