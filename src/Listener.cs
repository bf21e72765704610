/*
 * Binds a StrangeIoC signal to a callback so the binding can be switched on and off. BaseListener
 * keeps a registered flag, and RegisterListener and RemoveListener call the AddCallBack and
 * RemoveCallBack hooks only when that flag changes state. Repeated calls on one listener therefore
 * do not add or remove its callback twice. The generic subclasses repeat the same code for signals
 * with one to four arguments. The activation and deactivation events are only stored here;
 * ListenerMediator reads them to decide when to call these methods.
 */
using UnityEngine;
using System;
using strange.extensions.signal.api;
using strange.extensions.signal.impl;

namespace RalveZa
{
	public class BaseListener
	{
		public ListenerMediationEvent activationEvent;
		public ListenerMediationEvent deactivationEvent;

		/// <summary>
		/// Starts false, because a new listener has not yet attached its callback.
		/// </summary>
		bool registerd = false;

		public BaseListener(ListenerMediationEvent activationEvent, ListenerMediationEvent deactivationEvent)
		{
			this.activationEvent = activationEvent;
			this.deactivationEvent = deactivationEvent;
		}
	
		public void RegisterListener()
		{
			if (!registerd)
			{
				AddCallBack();
				registerd = true;
			}
		}

		public void RemoveListener()
		{
			if (registerd)
			{
				RemoveCallBack();
				registerd = false;
			}
		}

		/// <summary>
		/// The base hooks do nothing, so a plain BaseListener only toggles its flag.
		/// </summary>
		protected virtual void AddCallBack() { }
		protected virtual void RemoveCallBack() { }

	}

	public class Listener : BaseListener
	{
		public  Signal signal;
		public Action action;

		public Listener(Signal signal, Action action, ListenerMediationEvent activationEvent, ListenerMediationEvent deactivationEvent)
			: base(activationEvent, deactivationEvent)
		{
			// A null signal is logged but still stored; the constructor does not throw.
			if (signal == null)
				Logger.Error("signal is null");

			this.signal = signal;
			this.action = action;
		}

		protected override void AddCallBack()
		{
			// RemoveCallBack passes this same stored action, so the signal can find and detach the
			// delegate it received here.
			signal.AddListener(action);
		}

		protected override void RemoveCallBack()
		{
			signal.RemoveListener(action);
		}
	}

	public class Listener<T> : BaseListener
	{
		public  Signal<T> signal;
		public Action<T> action;

		public Listener(Signal<T> signal, Action<T> action, ListenerMediationEvent activationEvent, ListenerMediationEvent deactivationEvent)
			: base(activationEvent, deactivationEvent)
		{
			if (signal == null)
				Logger.Error("signal is null");

			this.signal = signal;
			this.action = action;
		}

		/// <summary>
		/// Same pattern as the argument-less Listener, with the signal's argument forwarded to the
		/// action.
		/// </summary>
		protected override void AddCallBack()
		{
			signal.AddListener(action);
		}

		protected override void RemoveCallBack()
		{
			signal.RemoveListener(action);
		}
	}

	public class Listener<T, U> : BaseListener
	{
		public  Signal<T,U> signal;
		public Action<T,U> action;

		public Listener(Signal<T,U> signal, Action<T,U> action, ListenerMediationEvent activationEvent, ListenerMediationEvent deactivationEvent)
			: base(activationEvent, deactivationEvent)
		{
			if (signal == null)
				Logger.Error("signal is null");

			this.signal = signal;
			this.action = action;
		}

		protected override void AddCallBack()
		{
			signal.AddListener(action);
		}

		protected override void RemoveCallBack()
		{
			signal.RemoveListener(action);
		}
	}

	public class Listener<T,U,V> : BaseListener
	{
		public  Signal<T,U,V> signal;
		public Action<T,U,V> action;

		public Listener(Signal<T,U,V> signal, Action<T,U,V> action, ListenerMediationEvent activationEvent, ListenerMediationEvent deactivationEvent)
			: base(activationEvent, deactivationEvent)
		{
			if (signal == null)
				Logger.Error("signal is null");

			this.signal = signal;
			this.action = action;
		}

		protected override void AddCallBack()
		{
			signal.AddListener(action);
		}

		protected override void RemoveCallBack()
		{
			signal.RemoveListener(action);
		}
	}

	public class Listener<T,U,V,W> : BaseListener
	{
		public  Signal<T,U,V,W> signal;
		public Action<T,U,V,W> action;

		public Listener(Signal<T,U,V,W> signal, Action<T,U,V,W> action, ListenerMediationEvent activationEvent, ListenerMediationEvent deactivationEvent)
			: base(activationEvent, deactivationEvent)
		{
			if (signal == null)
				Logger.Error("signal is null");

			this.signal = signal;
			this.action = action;
		}

		protected override void AddCallBack()
		{
			signal.AddListener(action);
		}

		protected override void RemoveCallBack()
		{
			signal.RemoveListener(action);
		}
	}
}
