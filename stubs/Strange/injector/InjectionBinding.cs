// Replacement for StrangeIoC's injection binding: the chained To/ToSingleton/ToValue/ToName/CrossContext calls on one binding.
using System;
using strange.extensions.injector.api;

namespace strange.extensions.injector.impl
{
	public class InjectionBinding : IInjectionBinding
	{
		/// <summary>The binder that made this binding; its injector creates and injects what the binding hands out.</summary>
		internal readonly InjectionBinder binder;

		/// <summary>The singleton, once created.</summary>
		internal object instance;

		/// <summary>Whether the value (VALUE binding) has had its own [Inject] properties set.</summary>
		internal bool valueInjected;

		/// <summary>The unnamed binding of the same type that this one replaced when bound; it comes back if this one is given a name.</summary>
		internal InjectionBinding displaced;

		private readonly Type _key;
		private object _name;
		private object _value;
		private InjectionBindingType _type = InjectionBindingType.DEFAULT;
		private bool _isCrossContext;

		internal InjectionBinding(InjectionBinder binder, Type key)
		{
			this.binder = binder;
			_key = key;
			_value = key;
		}

		public Type key
		{
			get
			{
				return _key;
			}
		}

		public object name
		{
			get
			{
				return _name;
			}
		}

		public object value
		{
			get
			{
				return _value;
			}
		}

		public InjectionBindingType type
		{
			get
			{
				return _type;
			}
		}

		public bool isCrossContext
		{
			get
			{
				return _isCrossContext;
			}
		}

		public IInjectionBinding To<T>()
		{
			return To(typeof(T));
		}

		public IInjectionBinding To(object o)
		{
			Type concrete = o as Type;
			if (concrete == null)
			{
				return ToValue(o);
			}
			if (!_key.IsAssignableFrom(concrete))
			{
				throw new InjectionException("Cannot bind " + InjectionBinder.Describe(_key, _name) + " to " + concrete.FullName + ": it is not a " + _key.FullName);
			}
			_value = concrete;
			if (_type == InjectionBindingType.VALUE)
			{
				_type = InjectionBindingType.DEFAULT;
			}
			instance = null;
			return this;
		}

		public IInjectionBinding ToSingleton()
		{
			// A value is already a single object, so ToValue(x).ToSingleton() keeps handing out x.
			if (_type != InjectionBindingType.VALUE)
			{
				_type = InjectionBindingType.SINGLETON;
			}
			return this;
		}

		public IInjectionBinding ToValue(object o)
		{
			if (o != null && !_key.IsInstanceOfType(o))
			{
				throw new InjectionException("Cannot bind " + InjectionBinder.Describe(_key, _name) + " to a value of type " + o.GetType().FullName);
			}
			_type = InjectionBindingType.VALUE;
			_value = o;
			valueInjected = false;
			instance = null;
			return this;
		}

		public IInjectionBinding ToName(object name)
		{
			object oldName = _name;
			_name = name;
			binder.Rename(this, oldName);
			return this;
		}

		public IInjectionBinding CrossContext()
		{
			if (!_isCrossContext)
			{
				_isCrossContext = true;
				binder.ShareCrossContext(this, null, false);
			}
			return this;
		}

		/// <summary>A binding that hands out an object for one injection only (a signal's dispatched value, a view for its mediator).</summary>
		internal static InjectionBinding Temporary(InjectionBinder binder, Type key, object value)
		{
			InjectionBinding binding = new InjectionBinding(binder, key);
			binding._type = InjectionBindingType.VALUE;
			binding._value = value;
			binding.valueInjected = true;
			return binding;
		}
	}
}
