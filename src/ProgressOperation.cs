/*
 * Wraps an enumerator so that it can run as one step of an operation queue while reporting
 * progress from a supplied function. All enumeration calls go straight to the wrapped enumerator.
 */
using System;
using System.Collections;

namespace RalveZa
{
	public class ProgressOperation : IEnumerator, IProgressValueProvider
	{
		private Func<float> _progressFunction;

		private IEnumerator _enumerator;

		public ProgressOperation(IEnumerator enumerator, Func<float> progressFunction)
		{
			_enumerator = enumerator;
			_progressFunction = progressFunction;
		}

		public float progress
		{
			get
			{
				// Calls the function with no null check, while GetProgress reports 1 when no
				// function was given; SerialOperationQueue reads this property directly.
				return _progressFunction();
			}
		}

		public object Current
		{
			get
			{
				return _enumerator.Current;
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

		public float GetProgress()
		{
			if (_progressFunction == null)
			{
				return 1f;
			}
			return progress;
		}
	}
}
