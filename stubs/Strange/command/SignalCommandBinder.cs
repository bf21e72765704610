// Replacement for StrangeIoC's signal command binder: a signal type bound to commands runs them when the signal (the one the injection binder hands out) is dispatched.
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.signal.api;

namespace strange.extensions.command.impl
{
	/// <summary>
	/// Bind&lt;TSignal&gt;() binds the signal type in the injection binder as a singleton if nothing binds it yet, takes
	/// the signal from there and listens to it; each dispatch runs the bound commands, which get the dispatched values
	/// injected by the signal's parameter types.
	/// </summary>
	public class SignalCommandBinder : CommandBinder
	{
		private readonly Dictionary<object, KeyValuePair<IBaseSignal, Action<IBaseSignal, object[]>>> listeners = new Dictionary<object, KeyValuePair<IBaseSignal, Action<IBaseSignal, object[]>>>();

		public SignalCommandBinder()
		{
		}

		public override ICommandBinding Bind(object key)
		{
			ICommandBinding existing = GetBinding(key);
			if (existing != null)
			{
				return existing;
			}
			IBaseSignal signal = resolveSignal(key);
			ICommandBinding binding = base.Bind(key);
			CommandBinding own = binding as CommandBinding;
			if (own != null)
			{
				own.valueTypes = signal.GetTypes();
			}
			Action<IBaseSignal, object[]> listener = (dispatched, args) => ReactTo(key, args);
			signal.AddListener(listener);
			listeners[key] = new KeyValuePair<IBaseSignal, Action<IBaseSignal, object[]>>(signal, listener);
			return binding;
		}

		public override void Unbind(object key)
		{
			base.Unbind(key);
			KeyValuePair<IBaseSignal, Action<IBaseSignal, object[]>> pair;
			if (listeners.TryGetValue(key, out pair))
			{
				pair.Key.RemoveListener(pair.Value);
				listeners.Remove(key);
			}
		}

		/// <summary>Stops listening to every signal that this binder bound (its context is removed).</summary>
		public void UnbindAll()
		{
			foreach (object key in new List<object>(listeners.Keys))
			{
				Unbind(key);
			}
		}

		protected override IList<KeyValuePair<Type, object>> commandValues(ICommandBinding binding, object data)
		{
			List<KeyValuePair<Type, object>> values = new List<KeyValuePair<Type, object>>();
			CommandBinding own = binding as CommandBinding;
			object[] args = data as object[];
			if (own == null || own.valueTypes == null || args == null)
			{
				return base.commandValues(binding, data);
			}
			for (int i = 0; i < own.valueTypes.Count && i < args.Length; i++)
			{
				values.Add(new KeyValuePair<Type, object>(own.valueTypes[i], args[i]));
			}
			return values;
		}

		/// <summary>The signal a key stands for: the signal itself, or the instance of a signal type from the injection binder.</summary>
		private IBaseSignal resolveSignal(object key)
		{
			IBaseSignal signal = key as IBaseSignal;
			if (signal != null)
			{
				return signal;
			}
			Type type = key as Type;
			if (type == null || !typeof(IBaseSignal).IsAssignableFrom(type))
			{
				throw new ArgumentException("SignalCommandBinder binds signals, not " + key);
			}
			if (injectionBinder.GetBinding(type) == null)
			{
				injectionBinder.Bind(type).ToSingleton();
			}
			return (IBaseSignal)injectionBinder.GetInstance(type);
		}
	}
}
