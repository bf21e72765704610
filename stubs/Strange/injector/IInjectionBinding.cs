// Replacement for StrangeIoC's injection binding interface: one binding of a type (and name) to a class, a singleton or a value.
using System;

namespace strange.extensions.injector.api
{
	public enum InjectionBindingType
	{
		/// <summary>A new instance of the bound class for each injection.</summary>
		DEFAULT,
		/// <summary>One instance of the bound class, created on first use.</summary>
		SINGLETON,
		/// <summary>The given object, handed out as it is.</summary>
		VALUE,
	}

	public interface IInjectionBinding
	{
		/// <summary>The type that is asked for.</summary>
		Type key { get; }

		/// <summary>The name the binding answers to; null when unnamed.</summary>
		object name { get; }

		/// <summary>The class that is created (DEFAULT, SINGLETON) or the object handed out (VALUE).</summary>
		object value { get; }

		InjectionBindingType type { get; }

		bool isCrossContext { get; }

		IInjectionBinding To<T>();

		/// <summary>A Type binds that class; any other object binds that value.</summary>
		IInjectionBinding To(object o);

		IInjectionBinding ToSingleton();

		IInjectionBinding ToValue(object o);

		IInjectionBinding ToName(object name);

		/// <summary>Makes the binding visible from every context.</summary>
		IInjectionBinding CrossContext();
	}
}
