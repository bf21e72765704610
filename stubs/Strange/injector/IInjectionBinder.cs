// Replacement for StrangeIoC's injection binder interfaces: binds types to classes, singletons or values, and hands out instances.
using System;
using strange.framework.api;

namespace strange.extensions.injector.api
{
	public interface IInjectionBinder : IInstanceProvider
	{
		IInjector injector { get; set; }

		IInjectionBinding Bind<T>();

		IInjectionBinding Bind(Type key);

		IInjectionBinding GetBinding<T>();

		IInjectionBinding GetBinding<T>(object name);

		IInjectionBinding GetBinding(Type key);

		IInjectionBinding GetBinding(Type key, object name);

		T GetInstance<T>(object name);

		object GetInstance(Type key, object name);

		void Unbind<T>();

		void Unbind<T>(object name);

		void Unbind(Type key);

		void Unbind(Type key, object name);
	}

	/// <summary>
	/// An injection binder that also sees the bindings marked CrossContext() in any context.
	/// </summary>
	public interface ICrossContextInjectionBinder : IInjectionBinder
	{
		/// <summary>The binder, shared by all contexts, that holds the cross-context bindings.</summary>
		IInjectionBinder CrossContextBinder { get; set; }
	}
}
