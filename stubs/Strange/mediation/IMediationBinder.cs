// Replacement for StrangeIoC's mediation binder interfaces: binds view classes to mediator classes and mediates views.
using System;

namespace strange.extensions.mediation.api
{
	public interface IMediationBinding
	{
		/// <summary>The view class.</summary>
		Type key { get; }

		/// <summary>The mediator classes, in the order bound.</summary>
		Type[] mediators { get; }

		IMediationBinding To<T>();

		IMediationBinding To(Type mediator);
	}

	public interface IMediationBinder
	{
		IMediationBinding Bind<T>();

		IMediationBinding Bind(Type view);

		IMediationBinding GetBinding(Type view);

		void Unbind<T>();

		/// <summary>Injects the view, adds its mediators to its GameObject, injects them (the view among their values) and calls OnRegister.</summary>
		void Mediate(IView view);

		/// <summary>Calls OnRemove on the view's mediators and removes them.</summary>
		void Unmediate(IView view);
	}
}
