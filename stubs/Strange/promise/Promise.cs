// Replacement for StrangeIoC's Promise<T>: callbacks given to Then are called with the value when it is dispatched.
using System;
using System.Collections.Generic;
using strange.extensions.promise.api;

namespace strange.extensions.promise.impl
{
	public class Promise<T> : IPromise<T>
	{
		private readonly List<Action<T>> listeners = new List<Action<T>>();
		private bool resolved;
		private T value;

		public Promise()
		{
		}

		public IPromise<T> Then(Action<T> callback)
		{
			if (callback == null)
			{
				return this;
			}
			if (resolved)
			{
				callback(value);
			}
			else
			{
				listeners.Add(callback);
			}
			return this;
		}

		public void Dispatch(T value)
		{
			if (resolved)
			{
				return;
			}
			resolved = true;
			this.value = value;
			Action<T>[] callbacks = listeners.ToArray();
			listeners.Clear();
			foreach (Action<T> callback in callbacks)
			{
				callback(value);
			}
		}

		public void RemoveListener(Action<T> callback)
		{
			int index = listeners.LastIndexOf(callback);
			if (index >= 0)
			{
				listeners.RemoveAt(index);
			}
		}
	}
}
