/*
 * A StrangeIoC mediator base that collects listener bindings and attaches or detaches them as the
 * mediator is registered, enabled, disabled and removed. Subclasses fill the list by overriding
 * RegisterListeners, which OnRegister calls before it walks the list. A listener's activation
 * event sets when it is attached, and its deactivation event sets whether disabling detaches it;
 * removal detaches every listener. readyForConfigSignal is dispatched after registration and on
 * each enable. If the listener bound to that signal is attached, the dispatch runs OnConfigReady.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using strange.extensions.signal.api;
using strange.extensions.signal.impl;

namespace RalveZa
{
	public class ListenerMediator : Mediator
	{
		protected Signal readyForConfigSignal = new Signal();
		public List<BaseListener> listeners = new List<BaseListener>();
		public ListenerMediator()
		{
		}

		public override void OnRegister()
		{
			base.OnRegister();
			RegisterListeners();

			foreach (BaseListener listener in listeners)
			{
				// && binds tighter than ||, so ON_REGISTER listeners attach unconditionally.
				// ON_ENABLE listeners attach here only if this component is enabled and its
				// GameObject is active itself.
				if ( listener.activationEvent == ListenerMediationEvent.ON_REGISTER || listener.activationEvent == ListenerMediationEvent.ON_ENABLE && this.enabled && this.gameObject.activeSelf)
				{
					listener.RegisterListener();
				}
			}
			readyForConfigSignal.Dispatch();
		}

		protected virtual void OnEnable()
		{
			foreach (BaseListener listener in listeners)
			{
				if (listener.activationEvent == ListenerMediationEvent.ON_ENABLE)
				{
					// RegisterListener skips listeners that are already attached, so one attached
					// during OnRegister is not added twice.
					listener.RegisterListener();
				}
			}
			readyForConfigSignal.Dispatch();
		}

		protected virtual void OnDisable()
		{
			foreach (BaseListener listener in listeners)
			{
				if (listener.deactivationEvent == ListenerMediationEvent.ON_DISABLE)
				{
					listener.RemoveListener();
				}
			}
		}

		public override void OnRemove()
		{
			base.OnRemove();

			foreach (BaseListener listener in listeners)
			{
				// Detaches every listener whatever its deactivation event; the listener's own flag
				// skips those already detached.
				listener.RemoveListener();
			}
		}

		protected virtual void RegisterListeners()
		{
			// An override that does not call base.RegisterListeners drops this binding, and
			// OnConfigReady is then not reached through readyForConfigSignal.
			RegisterListener(readyForConfigSignal, OnConfigReady, ListenerMediationEvent.ON_ENABLE, ListenerMediationEvent.ON_DISABLE);
		}

		protected virtual void OnConfigReady()
		{

		}

		public void RegisterListener(Listener listener)
		{
			listeners.Add(listener);
		}

		public void RegisterListener(Signal signal, System.Action callback, ListenerMediationEvent onEnable = ListenerMediationEvent.ON_ENABLE, ListenerMediationEvent onDisable = ListenerMediationEvent.ON_DISABLE)
		{
			listeners.Add(new Listener(signal, callback, onEnable, onDisable));
		}

		public void RegisterListener<T>(Signal<T> signal, System.Action<T> callback, ListenerMediationEvent onEnable = ListenerMediationEvent.ON_ENABLE, ListenerMediationEvent onDisable = ListenerMediationEvent.ON_DISABLE)
		{
			listeners.Add(new Listener<T>(signal, callback, onEnable, onDisable));
		}

		public void RegisterListener<T, U>(Signal<T, U> signal, System.Action<T, U> callback, ListenerMediationEvent onEnable = ListenerMediationEvent.ON_ENABLE, ListenerMediationEvent onDisable = ListenerMediationEvent.ON_DISABLE)
		{
			listeners.Add(new Listener<T, U>(signal, callback, onEnable, onDisable));
		}

		public void RegisterListener<T, U, V>(Signal<T, U, V> signal, System.Action<T, U, V> callback, ListenerMediationEvent onEnable = ListenerMediationEvent.ON_ENABLE, ListenerMediationEvent onDisable = ListenerMediationEvent.ON_DISABLE)
		{
			listeners.Add(new Listener<T, U, V>(signal, callback, onEnable, onDisable));
		}

		public void RegisterListener<T, U, V, W>(Signal<T, U, V, W> signal, System.Action<T, U, V, W> callback, ListenerMediationEvent onEnable = ListenerMediationEvent.ON_ENABLE, ListenerMediationEvent onDisable = ListenerMediationEvent.ON_DISABLE)
		{
			listeners.Add(new Listener<T, U, V, W>(signal, callback, onEnable, onDisable));
		}
	}
}
