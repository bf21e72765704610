// Replacement for StrangeIoC's promise interface: a value that arrives later, handed to the callbacks given to Then.
using System;

namespace strange.extensions.promise.api
{
	public interface IPromise<T>
	{
		/// <summary>Calls the callback with the value when it arrives (at once if it has).</summary>
		IPromise<T> Then(Action<T> callback);

		/// <summary>Gives the value: the callbacks are called, once.</summary>
		void Dispatch(T value);

		void RemoveListener(Action<T> callback);
	}
}
