// Replacement for StrangeIoC's mediation binding: one view class bound to its mediator classes.
using System;
using System.Collections.Generic;
using strange.extensions.mediation.api;

namespace strange.extensions.mediation.impl
{
	public class MediationBinding : IMediationBinding
	{
		private readonly List<Type> mediatorTypes = new List<Type>();

		public MediationBinding(Type view)
		{
			key = view;
		}

		public Type key { get; private set; }

		public Type[] mediators
		{
			get
			{
				return mediatorTypes.ToArray();
			}
		}

		public IMediationBinding To<T>()
		{
			return To(typeof(T));
		}

		public IMediationBinding To(Type mediator)
		{
			if (mediator == null || !typeof(Mediator).IsAssignableFrom(mediator))
			{
				throw new ArgumentException("Cannot bind " + key.Name + " to " + mediator + ": it is not a Mediator");
			}
			if (!mediatorTypes.Contains(mediator))
			{
				mediatorTypes.Add(mediator);
			}
			return this;
		}
	}
}
