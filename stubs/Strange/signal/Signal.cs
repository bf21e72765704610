// Replacement for StrangeIoC's signals: Signal and Signal<T> .. Signal<T,U,V,W>, typed listeners and Dispatch.
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.impl
{
	public class Signal : BaseSignal
	{
		public void AddListener(Action callback)
		{
			AddTypedListener(callback, false);
		}

		public void AddOnce(Action callback)
		{
			AddTypedListener(callback, true);
		}

		public void RemoveListener(Action callback)
		{
			RemoveTypedListener(callback);
		}

		public void Dispatch()
		{
			DispatchToListeners(callback => ((Action)callback)(), () => new object[0]);
		}

		public override List<Type> GetTypes()
		{
			return new List<Type>();
		}

		protected override void InvokeTyped(Delegate callback, object[] args)
		{
			((Action)callback)();
		}
	}

	public class Signal<T> : BaseSignal
	{
		public void AddListener(Action<T> callback)
		{
			AddTypedListener(callback, false);
		}

		public void AddOnce(Action<T> callback)
		{
			AddTypedListener(callback, true);
		}

		public void RemoveListener(Action<T> callback)
		{
			RemoveTypedListener(callback);
		}

		public void Dispatch(T a)
		{
			DispatchToListeners(callback => ((Action<T>)callback)(a), () => new object[] { a });
		}

		public override List<Type> GetTypes()
		{
			return new List<Type> { typeof(T) };
		}

		protected override void InvokeTyped(Delegate callback, object[] args)
		{
			((Action<T>)callback)(Cast<T>(args[0]));
		}
	}

	public class Signal<T, U> : BaseSignal
	{
		public void AddListener(Action<T, U> callback)
		{
			AddTypedListener(callback, false);
		}

		public void AddOnce(Action<T, U> callback)
		{
			AddTypedListener(callback, true);
		}

		public void RemoveListener(Action<T, U> callback)
		{
			RemoveTypedListener(callback);
		}

		public void Dispatch(T a, U b)
		{
			DispatchToListeners(callback => ((Action<T, U>)callback)(a, b), () => new object[] { a, b });
		}

		public override List<Type> GetTypes()
		{
			return new List<Type> { typeof(T), typeof(U) };
		}

		protected override void InvokeTyped(Delegate callback, object[] args)
		{
			((Action<T, U>)callback)(Cast<T>(args[0]), Cast<U>(args[1]));
		}
	}

	public class Signal<T, U, V> : BaseSignal
	{
		public void AddListener(Action<T, U, V> callback)
		{
			AddTypedListener(callback, false);
		}

		public void AddOnce(Action<T, U, V> callback)
		{
			AddTypedListener(callback, true);
		}

		public void RemoveListener(Action<T, U, V> callback)
		{
			RemoveTypedListener(callback);
		}

		public void Dispatch(T a, U b, V c)
		{
			DispatchToListeners(callback => ((Action<T, U, V>)callback)(a, b, c), () => new object[] { a, b, c });
		}

		public override List<Type> GetTypes()
		{
			return new List<Type> { typeof(T), typeof(U), typeof(V) };
		}

		protected override void InvokeTyped(Delegate callback, object[] args)
		{
			((Action<T, U, V>)callback)(Cast<T>(args[0]), Cast<U>(args[1]), Cast<V>(args[2]));
		}
	}

	public class Signal<T, U, V, W> : BaseSignal
	{
		public void AddListener(Action<T, U, V, W> callback)
		{
			AddTypedListener(callback, false);
		}

		public void AddOnce(Action<T, U, V, W> callback)
		{
			AddTypedListener(callback, true);
		}

		public void RemoveListener(Action<T, U, V, W> callback)
		{
			RemoveTypedListener(callback);
		}

		public void Dispatch(T a, U b, V c, W d)
		{
			DispatchToListeners(callback => ((Action<T, U, V, W>)callback)(a, b, c, d), () => new object[] { a, b, c, d });
		}

		public override List<Type> GetTypes()
		{
			return new List<Type> { typeof(T), typeof(U), typeof(V), typeof(W) };
		}

		protected override void InvokeTyped(Delegate callback, object[] args)
		{
			((Action<T, U, V, W>)callback)(Cast<T>(args[0]), Cast<U>(args[1]), Cast<V>(args[2]), Cast<W>(args[3]));
		}
	}
}
