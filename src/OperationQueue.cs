/*
 * Base for queues of coroutine operations. Add enqueues enumerators, and Start hands the queue to
 * the injected executor as an IEnumerable. Subclasses override GetEnumerator to decide how the
 * queued operations are stepped. A nested queue is wrapped so its progress can be read from the
 * parent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
	public abstract class OperationQueue : IEnumerable, IOperation
	{
		public static float COMPLETE_PROGRESS = -1f;

		[Inject] public IOperationExecutor executor { get; set; }

		protected Queue<IEnumerator> operations { get; private set;}
		protected Stack<IEnumerator> executingOperation { get; set;}
		public bool isRunning { get; protected set;}
		public int operationCount { get { return operations.Count; } }

		private bool _repeat;

		public bool isDone { get; protected set; }
		public bool repeat { 
			get { return _repeat; } 
			set { _repeat = value; }
		}

		public abstract event Action onComplete;
		public abstract float progress { get; }

		public OperationQueue() {
			operations = new Queue<IEnumerator>();
		}

		/// <summary>
		/// Returns null here; only subclasses provide a runnable enumerator.
		/// </summary>
		public virtual IEnumerator GetEnumerator() {
			return null;
		}

		public void Add(BaseOperation operation) {
			if (operation == null) {
				throw new ArgumentNullException();
			}
			Add(operation as IEnumerator);
		}

		public void Add(IEnumerable enumerable) {
			if(enumerable is OperationQueue) {
				// The lambda reads the child queue's progress each time it is called, so the
				// wrapper always reports the child's current value.
				operations.Enqueue(new ProgressOperation(enumerable.GetEnumerator(), () => {return (enumerable as OperationQueue).progress;} ));
				//warn if we're adding an 'empty' operation queue - could hang the game up if it's not handled.
				if ((enumerable as OperationQueue).operationCount == 0) {
					Logger.Warn("Trying to add an OperationQueue with zero size operations to another OperationQueue" + enumerable.ToString());
				}
			} else {
				operations.Enqueue(enumerable.GetEnumerator() );
			}

			if (enumerable == null) {
				throw new ArgumentNullException();
			}

		}

		public void Add(IEnumerator enumerator) {
			if (enumerator == null) {
				throw new ArgumentNullException();
			}
			operations.Enqueue(enumerator);
		}


		public void Start(IEnumerable enumerable) {
			Add(enumerable);
			Start();
		}

		public void Start (IEnumerator operation) {
			Add(operation);
			Start();  
		}

		/// <summary>
		/// While the queue is running, Start does nothing. Anything added in the meantime waits in
		/// operations and is not picked up by the running pass.
		/// </summary>
		public void Start()
		{
			if (isRunning) { return; }

			executor.Execute(this);
		}

		/// <summary>
		/// Turns the enumerator's current yield into something a runner can step or wait on. An
		/// IEnumerable becomes its enumerator, and a WWW becomes a new WWWOperation for the same
		/// URL. An IEnumerator or YieldInstruction is passed through unchanged. A null value or one
		/// equal to the enumerator itself gives null. Any other type throws ArgumentException.
		/// </summary>
		protected object CurrentEnumeratorObject(IEnumerator enumerator) {
			if (enumerator.Current != enumerator && enumerator.Current != null) {
				if(enumerator.Current is IEnumerable) {
					return (enumerator.Current as IEnumerable).GetEnumerator();
				} else if (enumerator.Current is IEnumerator) {
					return enumerator.Current as IEnumerator;
				} else if (enumerator.Current is WWW) {
					WWW www = enumerator.Current as WWW;
					return new WWWOperation(www.url);
				} else if(enumerator.Current is YieldInstruction) {
					return enumerator.Current;
				}
				throw new ArgumentException("Unknown enumerator type for current enumerator", enumerator.Current.ToString());
			}
			return null;
		}
	}
}
