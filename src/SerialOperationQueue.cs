/*
 * Runs its queued enumerators one after another as a single enumerator. A stack lets it step
 * nested enumerators and enumerables until they end, while Unity yield instructions and WWW
 * objects are yielded out. Progress is the share of operations finished plus a share reported by
 * the operation running now.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
	public class SerialOperationQueue : OperationQueue
	{
		private float _progress;

		private float _subProgress;

		public override event System.Action onComplete;

		public override float progress
		{
			get
			{
				return _progress + _subProgress;
			}
		}

		public SerialOperationQueue()
		{
			_progress = 0f;
			_subProgress = 0f;
		}

		public override IEnumerator GetEnumerator()
		{
			// Fixed at the start so progress fractions stay based on the original count; with no
			// operations, the loop never runs, so there is no division by zero.
			int startingCount = operations.Count;
			isRunning = true;
			while (operations.Count > 0)
			{
				executingOperation = new Stack<IEnumerator>();
				IEnumerator task = operations.Dequeue();
				executingOperation.Push(task);
				while (executingOperation.Count > 0)
				{
					// Always steps the top of the stack; once it ends, it is popped and its parent
					// resumes on the next pass.
					IEnumerator ce = executingOperation.Peek();
					if (!ce.MoveNext())
					{
						// Example: with 4 operations, dequeuing the first leaves 3, so when it
						// ends progress becomes (4-3)/4 = 0.25.
						_progress = (float)(startingCount - operations.Count) / (float)startingCount;
						_subProgress = 0f;
						executingOperation.Pop();
					}
					else if (ce.Current != null && ce.Current != ce)
					{
						// An IEnumerable is checked before an IEnumerator, so an object that is
						// both gets a fresh enumerator from GetEnumerator.
						if (ce.Current is IEnumerable)
						{
							executingOperation.Push(((IEnumerable)ce.Current).GetEnumerator());
						}
						else if (ce.Current is IEnumerator)
						{
							executingOperation.Push((IEnumerator)ce.Current);
						}
						else if (ce.Current is YieldInstruction || ce.Current is WWW)
						{
							// Yield instructions and WWW objects are passed out so the outer
							// runner waits on them before the next step.
							yield return ce.Current;
						}
						if (ce is WWWOperation)
						{
							_subProgress = (ce as WWWOperation).progress;
						}
						if (ce is BaseOperation)
						{
							// Scales the running operation's own progress by the gap between the
							// completed fraction and the current total progress.
							_subProgress = (ce as BaseOperation).progress * ((float)(startingCount - operations.Count) / (float)startingCount - progress);
						}
						if (ce is ProgressOperation)
						{
							_subProgress = (ce as ProgressOperation).progress * ((float)(startingCount - operations.Count) / (float)startingCount - progress);
						}
					}
					// Yields after every inner step, so each step of a nested operation is also a
					// separate step of this enumerator.
					yield return null;
				}
			}
			isRunning = false;
			// Runs only after every operation, including any nested ones, has ended.
			if (this.onComplete != null)
			{
				this.onComplete();
			}
		}
	}
}
