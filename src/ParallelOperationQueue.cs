/*
 * Runs all queued operations side by side, advancing each one step per frame. Each operation gets
 * its own stack of enumerators, so a yielded enumerator or enumerable is pushed and runs until it
 * finishes. After that the enclosing one resumes on a later pass. A yielded YieldInstruction is
 * returned to the coroutine runner and holds up the whole queue until it completes. onComplete
 * fires when every stack has emptied.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
	public class ParallelOperationQueue : OperationQueue
	{
		public override event Action onComplete;
		private List<Stack<IEnumerator>> _executingOperations;
		public List<Stack<IEnumerator>> executingOperations {
			get { return _executingOperations; } 
		}
		private float _progress;
		public override float progress {
			get { return _progress; } 
		}

		public ParallelOperationQueue() : base() {
			_executingOperations = new List<Stack<IEnumerator>>();
		}

		public override IEnumerator GetEnumerator() {

			if (operations == null || operations.Count == 0) {
				isRunning = false;
				yield break;
			}

			int operationsLeftCount = operations.Count;
			int operationsTotalCount = operations.Count;

			isRunning = true;
			// Queued operations are moved onto their own stacks and the queue is cleared.
			// Operations added during the run therefore wait for the next Start.
			_executingOperations.Clear();

			foreach (IEnumerator enumerator in operations) {
				Stack<IEnumerator> stack = new Stack<IEnumerator>();
				stack.Push(enumerator);
				_executingOperations.Add(stack);
			}
				
			operations.Clear();

			while(_executingOperations.Count > 0 ) {
				for(int i=0; i<_executingOperations.Count; i++) {
					executingOperation = _executingOperations[i];
					if(executingOperation.Count > 0) {
						IEnumerator operation = executingOperation.Peek();
						if(!operation.MoveNext()) {
							// Example: with four operations, the first four pops record 0, 0.25,
							// 0.5 and 0.75, because the post-decrement uses the count from before
							// each pop. Nested enumerators lower the count when they are popped
							// too.
							_progress = (float)(operationsTotalCount - operationsLeftCount--)/(float)operationsTotalCount;
							executingOperation.Pop();
						} else if(operation.Current != null && operation.Current != operation) {
							if(operation.Current is IEnumerable) {
								executingOperation.Push((operation.Current as IEnumerable).GetEnumerator());
							} else if (operation.Current is IEnumerator) {
								executingOperation.Push(operation.Current as IEnumerator);
							} else if (operation.Current is WWW) {
								continue;
							} else if(operation.Current is YieldInstruction) {
								// Leaves the frame loop partway through the pass, so the stacks
								// after this one are not stepped until the runner resumes.
								yield return operation.Current;
							}
						}
					} else {
						// dump the completed operation
						_executingOperations[i] = _executingOperations[_executingOperations.Count-1];
						_executingOperations.RemoveAt(_executingOperations.Count -1);
						i--;
					}
				}
				yield return null;
			}

			isRunning = false;
			if (onComplete != null) {
				onComplete();
			}
		}
	}
}
