/*
 * Counts down a delay in milliseconds of wall-clock time, one step per MoveNext, and then runs an
 * action, optionally over and over. Each step before the deadline yields null, so the action runs
 * only if something keeps stepping the enumerator.
 */
using System;
using System.Collections;

namespace RalveZa
{
	public class ScheduledActionOperation : IEnumerator
	{
		private IEnumerator _enumerator;

		public ScheduledActionOperation(float milliseconds, Action action)
			: this(milliseconds, action, false)
		{
		}

		public ScheduledActionOperation(float milliseconds, Action action, bool repeat)
		{
			// With repeat set, the action also runs once right away during construction, before
			// any delay.
			if (repeat)
			{
				action();
			}
			_enumerator = Schedule(action, milliseconds, repeat);
		}

		public object Current
		{
			get
			{
				return _enumerator.Current;
			}
		}

		private IEnumerator Schedule(Action action, float milliseconds, bool repeat)
		{
			// Uses DateTime.Now, so the delay follows real time rather than game time.
			DateTime endTime = DateTime.Now.AddMilliseconds(milliseconds);
			while (DateTime.Now < endTime)
			{
				yield return null;
			}
			action();
			if (repeat)
			{
				// The repeat is yielded as a nested enumerator, so a runner that steps nested
				// enumerators, such as SerialOperationQueue, must drive it.
				yield return Schedule(action, milliseconds, true);
			}
		}

		public virtual bool MoveNext()
		{
			return _enumerator.MoveNext();
		}

		public void Reset()
		{
			_enumerator.Reset();
		}
	}
}
