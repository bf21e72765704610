/*
 * Wraps an enumerator so it can be stepped as a coroutine that can be paused, stopped or repeated.
 * MoveNext is the single driver: it calls Start lazily on the first step, returns false once
 * stopped, and returns true without advancing while paused. When the wrapped enumerator runs out,
 * a repeating operation resets and keeps going. A non-repeating one sets isDone and raises
 * onComplete.
 */
using System;
using System.Collections;
using UnityEngine;

namespace RalveZa
{

	public abstract class BaseOperation : IOperation
	{
		public abstract float progress { get; }
		protected IEnumerator enumerator;

		protected bool started;
		protected bool stopped;
		protected bool paused;

		public bool isDone { get; protected set;}
		protected bool _repeat;
		public bool repeat
		{
			get
			{
				return _repeat;
			}
			set
			{
				_repeat = value;
			}
		}

		public event Action onComplete;

		public BaseOperation(IEnumerator enumerator) {
			this.enumerator = enumerator;
		}

		public object Current {
			get { return enumerator.Current; }
		}
		public void Reset() {
			enumerator.Reset();
		}

		/// <summary>
		/// Checks run in this order: lazy start, then the stop flag, then the pause flag. A paused
		/// operation still reports true, so a coroutine driver keeps it alive without stepping the
		/// inner enumerator.
		/// </summary>
		public bool MoveNext() {
			if (!started) { Start(); }
			if (stopped) { return false; }

			if (!paused) {
				bool done = !enumerator.MoveNext();
				// With repeat on, exhaustion rewinds the inner enumerator and reports true, so
				// isDone is never set and onComplete never fires.
				if (repeat && done) {
					Reset();
					return true;
				} else if (done) {
					isDone = true;
					if (onComplete != null) { onComplete(); }
				}
				return !done;
			} else {
				return true;
			}
		}

		public virtual void Start()
		{
			started = true;
		}

		public virtual void Stop()
		{
			stopped = true;
		}	

		public void Pause()
		{
			paused = true;
		}

		public void Resume()
		{
			paused = false;
		}
		
	}
}
