// Replacement for StrangeIoC's mediation binder: injects a registered view and gives it its bound mediators (added to its GameObject, injected with the view, OnRegister).
using System;
using System.Collections.Generic;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using UnityEngine;

namespace strange.extensions.mediation.impl
{
	public class MediationBinder : IMediationBinder
	{
		private readonly Dictionary<Type, MediationBinding> bindings = new Dictionary<Type, MediationBinding>();
		private readonly Dictionary<object, List<Mediator>> mediated = new Dictionary<object, List<Mediator>>(ReferenceEqualityComparer.Instance);

		public MediationBinder()
		{
		}

		[Inject]
		public IInjectionBinder injectionBinder { get; set; }

		public IMediationBinding Bind<T>()
		{
			return Bind(typeof(T));
		}

		public IMediationBinding Bind(Type view)
		{
			MediationBinding binding;
			if (!bindings.TryGetValue(view, out binding))
			{
				binding = new MediationBinding(view);
				bindings[view] = binding;
			}
			return binding;
		}

		public IMediationBinding GetBinding(Type view)
		{
			MediationBinding binding;
			bindings.TryGetValue(view, out binding);
			return binding;
		}

		public void Unbind<T>()
		{
			bindings.Remove(typeof(T));
		}

		public void Mediate(IView view)
		{
			MonoBehaviour behaviour = view as MonoBehaviour;
			if (behaviour == null || mediated.ContainsKey(view))
			{
				return;
			}
			List<Mediator> mediators = new List<Mediator>();
			mediated[view] = mediators;
			injectionBinder.injector.Inject(view, false);
			IMediationBinding binding = GetBinding(view.GetType());
			if (binding == null)
			{
				return;
			}
			foreach (Type type in binding.mediators)
			{
				// A mediator already on the GameObject (put there beforehand) is used, not doubled.
				Mediator mediator = behaviour.gameObject.GetComponent(type) as Mediator;
				if (mediator == null)
				{
					mediator = (Mediator)behaviour.gameObject.AddComponent(type);
				}
				mediators.Add(mediator);
				InjectWithView(mediator, behaviour);
				mediator.OnRegister();
			}
		}

		public void Unmediate(IView view)
		{
			List<Mediator> mediators;
			if (view == null || !mediated.TryGetValue(view, out mediators))
			{
				return;
			}
			mediated.Remove(view);
			foreach (Mediator mediator in mediators)
			{
				if ((object)mediator == null)
				{
					continue;
				}
				mediator.OnRemove();
				if (mediator != null)
				{
					UnityEngine.Object.Destroy(mediator);
				}
			}
		}

		/// <summary>Injects the mediator with the view bound, for this injection, to its class and its base classes up to View.</summary>
		private void InjectWithView(Mediator mediator, MonoBehaviour view)
		{
			List<KeyValuePair<Type, object>> values = new List<KeyValuePair<Type, object>>();
			for (Type type = view.GetType(); type != null && type != typeof(View) && type != typeof(MonoBehaviour); type = type.BaseType)
			{
				values.Add(new KeyValuePair<Type, object>(type, view));
			}
			InjectionBinder binder = injectionBinder as InjectionBinder;
			if (binder == null)
			{
				injectionBinder.injector.Inject(mediator, false);
				return;
			}
			binder.PushTemporaryValues(values);
			try
			{
				injectionBinder.injector.Inject(mediator, false);
			}
			finally
			{
				binder.PopTemporaryValues();
			}
		}
	}
}
