// Replacement for StrangeIoC's injector interface: sets an object's [Inject] properties and calls its [PostConstruct] methods.
using System;

namespace strange.extensions.injector.api
{
	public interface IInjector
	{
		IInjectionBinder binder { get; set; }

		/// <summary>Creates an instance of the class (its constructor's parameters resolved from the binder) and injects it.</summary>
		object Instantiate(Type type);

		/// <summary>Injects the target's [Inject] properties, calls its [PostConstruct] methods and returns it.</summary>
		object Inject(object target);

		/// <summary>Same as Inject(target); the flag (constructor injection) does not apply to an existing object.</summary>
		object Inject(object target, bool attemptConstructorInjection);

		/// <summary>Clears the target's [Inject] properties.</summary>
		void Uninject(object target);
	}
}
