// Replacement for StrangeIoC's base signal: the listener lists and the dispatch shared by all signal classes.
using System;
using System.Collections.Generic;
using strange.extensions.signal.api;

namespace strange.extensions.signal.impl
{
	/// <summary>
	/// Holds typed listeners (added by the Signal classes) and untyped ones (Action&lt;IBaseSignal, object[]&gt;, as the
	/// command binder uses). A dispatch calls the typed listeners, then the untyped ones, each in the order added.
	/// Listeners may add or remove listeners while a dispatch runs: one removed is not called any more, one added is
	/// called from the next dispatch on. A listener added with AddOnce runs once.
	/// </summary>
	public class BaseSignal : IBaseSignal
	{
		private sealed class Slot
		{
			public Delegate callback;
			public bool once;
			public bool removed;
		}

		private readonly List<Slot> listeners = new List<Slot>();
		private readonly List<Slot> baseListeners = new List<Slot>();

		public event Action<IBaseSignal, object[]> BaseListener
		{
			add
			{
				Add(baseListeners, value, false);
			}
			remove
			{
				Remove(baseListeners, value);
			}
		}

		public event Action<IBaseSignal, object[]> OnceBaseListener
		{
			add
			{
				Add(baseListeners, value, true);
			}
			remove
			{
				Remove(baseListeners, value);
			}
		}

		public void AddListener(Action<IBaseSignal, object[]> callback)
		{
			Add(baseListeners, callback, false);
		}

		public void AddOnce(Action<IBaseSignal, object[]> callback)
		{
			Add(baseListeners, callback, true);
		}

		public void RemoveListener(Action<IBaseSignal, object[]> callback)
		{
			Remove(baseListeners, callback);
		}

		/// <summary>Removes the typed listeners (those added through the Signal classes).</summary>
		public void RemoveAllListeners()
		{
			foreach (Slot slot in listeners)
			{
				slot.removed = true;
			}
			listeners.Clear();
		}

		public virtual List<Type> GetTypes()
		{
			return new List<Type>();
		}

		public void Dispatch(object[] args)
		{
			object[] values = args ?? new object[0];
			List<Type> types = GetTypes();
			if (values.Length != types.Count)
			{
				throw new ArgumentException(GetType().Name + " dispatches " + types.Count + " values, not " + values.Length);
			}
			for (int i = 0; i < values.Length; i++)
			{
				if (values[i] != null && !types[i].IsInstanceOfType(values[i]))
				{
					throw new ArgumentException(GetType().Name + " value " + i + " must be a " + types[i].Name + ", not " + values[i].GetType().Name);
				}
			}
			DispatchToListeners(callback => InvokeTyped(callback, values), () => values);
		}

		/// <summary>Calls one typed listener with dispatched values; each Signal class knows its delegate type.</summary>
		protected virtual void InvokeTyped(Delegate callback, object[] args)
		{
			callback.DynamicInvoke(args);
		}

		protected void AddTypedListener(Delegate callback, bool once)
		{
			Add(listeners, callback, once);
		}

		protected void RemoveTypedListener(Delegate callback)
		{
			Remove(listeners, callback);
		}

		/// <summary>Calls the typed listeners through invokeTyped, then the untyped ones with the values makeArgs gives.</summary>
		protected void DispatchToListeners(Action<Delegate> invokeTyped, Func<object[]> makeArgs)
		{
			if (listeners.Count > 0)
			{
				foreach (Slot slot in listeners.ToArray())
				{
					if (Take(listeners, slot))
					{
						invokeTyped(slot.callback);
					}
				}
			}
			if (baseListeners.Count > 0)
			{
				object[] args = makeArgs();
				foreach (Slot slot in baseListeners.ToArray())
				{
					if (Take(baseListeners, slot))
					{
						((Action<IBaseSignal, object[]>)slot.callback)(this, args);
					}
				}
			}
		}

		protected static T Cast<T>(object value)
		{
			return value == null ? default(T) : (T)value;
		}

		/// <summary>Whether the listener is still to be called; a once listener is removed as it is taken.</summary>
		private static bool Take(List<Slot> list, Slot slot)
		{
			if (slot.removed)
			{
				return false;
			}
			if (slot.once)
			{
				slot.removed = true;
				list.Remove(slot);
			}
			return true;
		}

		private static void Add(List<Slot> list, Delegate callback, bool once)
		{
			if (callback == null)
			{
				return;
			}
			list.Add(new Slot { callback = callback, once = once });
		}

		private static void Remove(List<Slot> list, Delegate callback)
		{
			if (callback == null)
			{
				return;
			}
			for (int i = list.Count - 1; i >= 0; i--)
			{
				if (list[i].callback.Equals(callback))
				{
					list[i].removed = true;
					list.RemoveAt(i);
					return;
				}
			}
		}
	}
}
