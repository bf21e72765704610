/*
 * Steps a SerialOperation wrapper only while the injected executor reports that it is not paused;
 * while paused it returns true without advancing. After Stop, MoveNext returns false, which ends
 * the coroutine.
 */
using System.Collections;
using System.Collections.Generic;


namespace RalveZa
{
	class PausableOperation : IEnumerator
	{
		private bool _stopped;
		private IEnumerator _enumerator;

		[Inject] public IOperationExecutor executor { get; set; }

		public PausableOperation(IEnumerator enumerator)
		{
			_enumerator = new SerialOperation(enumerator);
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
			if (_stopped) {
				return false;
			}
			if (!executor.IsPaused ()) {
				return _enumerator.MoveNext ();
			}
			return true;
		}
		public void Reset()
		{
			_enumerator.Reset();
		}
		public void Stop()
		{
			_stopped = true;
		}
	}
}
