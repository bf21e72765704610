/*
 * Makes any enumerator run as a serial operation with an optional callback when it ends. A plain
 * enumerator is placed in a one-item SerialOperationQueue so that any nested enumerators it yields
 * also run, while queues and other serial operations are used as they are.
 */
using System.Collections;

namespace RalveZa
{
	public class SerialOperation : IEnumerator
	{
		private IEnumerator _enumerator;

		private SerialOperationQueue _operationQueue;

		private System.Action _onComplete;

		public SerialOperation(IEnumerator enumerator)
		{
			if (enumerator is OperationQueue || enumerator is SerialOperation)
			{
				_enumerator = enumerator;
			}
			else
			{
				_operationQueue = new SerialOperationQueue();
				_operationQueue.Add(enumerator);
				_enumerator = _operationQueue.GetEnumerator();
			}
			_onComplete = null;
		}

		public SerialOperation(IEnumerator enumerator, System.Action onComplete) : this(enumerator)
		{
			_onComplete = onComplete;
		}

		public object Current
		{
			get
			{
				return _enumerator.Current;
			}
		}

		public bool MoveNext()
		{
			if (_enumerator.MoveNext())
			{
				return true;
			}
			// The callback runs on every MoveNext that returns false, so stepping again after the
			// end calls it again.
			if (_onComplete != null)
			{
				_onComplete();
			}
			return false;
		}

		public void Reset()
		{
			_enumerator.Reset();
		}
	}
}
