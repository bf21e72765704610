// Replacement for StrangeIoC's base signal interface: what the command binder and untyped callers use on any signal.
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.api
{
	public interface IBaseSignal
	{
		/// <summary>Dispatches the values (one for each type of GetTypes) to every listener.</summary>
		void Dispatch(object[] args);

		/// <summary>Adds an untyped listener, called with the signal and its dispatched values.</summary>
		void AddListener(Action<IBaseSignal, object[]> callback);

		/// <summary>Adds an untyped listener that is called on the next dispatch only.</summary>
		void AddOnce(Action<IBaseSignal, object[]> callback);

		void RemoveListener(Action<IBaseSignal, object[]> callback);

		/// <summary>The types of the values the signal dispatches, in order.</summary>
		List<Type> GetTypes();
	}
}
