// Replacement for StrangeIoC's injection binder: holds a context's bindings by type and name and hands out instances through its injector.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using strange.extensions.injector.api;

namespace strange.extensions.injector.impl
{
	public class InjectionBinder : IInjectionBinder
	{
		/// <summary>Stands for "no name" as a dictionary key.</summary>
		private static readonly object Unnamed = new object();

		/// <summary>Objects bound as values that have been injected (once, even when bound under several types or names).</summary>
		private static readonly ConditionalWeakTable<object, object> injectedValues = new ConditionalWeakTable<object, object>();

		private readonly Dictionary<Type, Dictionary<object, InjectionBinding>> bindings = new Dictionary<Type, Dictionary<object, InjectionBinding>>();

		/// <summary>Values bound for one injection only, newest last; they shadow the unnamed bindings of their types.</summary>
		private readonly List<Dictionary<Type, InjectionBinding>> temporaryValues = new List<Dictionary<Type, InjectionBinding>>();

		public InjectionBinder()
		{
			injector = new Injector();
			injector.binder = this;
		}

		public IInjector injector { get; set; }

		public IInjectionBinding Bind<T>()
		{
			return Bind(typeof(T));
		}

		public IInjectionBinding Bind(Type key)
		{
			if (key == null)
			{
				throw new ArgumentNullException("key");
			}
			InjectionBinding binding = new InjectionBinding(this, key);
			binding.displaced = Store(binding, null);
			return binding;
		}

		public IInjectionBinding GetBinding<T>()
		{
			return GetBinding(typeof(T), null);
		}

		public IInjectionBinding GetBinding<T>(object name)
		{
			return GetBinding(typeof(T), name);
		}

		public IInjectionBinding GetBinding(Type key)
		{
			return GetBinding(key, null);
		}

		public IInjectionBinding GetBinding(Type key, object name)
		{
			return Find(key, name);
		}

		public T GetInstance<T>()
		{
			return (T)GetInstance(typeof(T), null);
		}

		public T GetInstance<T>(object name)
		{
			return (T)GetInstance(typeof(T), name);
		}

		public object GetInstance(Type key)
		{
			return GetInstance(key, null);
		}

		public object GetInstance(Type key, object name)
		{
			InjectionBinding binding = Find(key, name);
			if (binding == null)
			{
				throw new InjectionException("No binding for " + Describe(key, name));
			}
			return binding.binder.Resolve(binding, this);
		}

		public void Unbind<T>()
		{
			Unbind(typeof(T), null);
		}

		public void Unbind<T>(object name)
		{
			Unbind(typeof(T), name);
		}

		public void Unbind(Type key)
		{
			Unbind(key, null);
		}

		public void Unbind(Type key, object name)
		{
			InjectionBinding binding = Remove(key, name, null);
			if (binding != null && binding.isCrossContext)
			{
				ShareCrossContext(binding, name, true);
			}
		}

		/// <summary>Finds the binding for a type and name: the temporary values, then this binder's own bindings.</summary>
		protected virtual InjectionBinding Find(Type key, object name)
		{
			if (name == null)
			{
				for (int i = temporaryValues.Count - 1; i >= 0; i--)
				{
					InjectionBinding temporary;
					if (temporaryValues[i].TryGetValue(key, out temporary))
					{
						return temporary;
					}
				}
			}
			return FindOwn(key, name);
		}

		internal InjectionBinding FindOwn(Type key, object name)
		{
			Dictionary<object, InjectionBinding> byName;
			InjectionBinding binding;
			if (bindings.TryGetValue(key, out byName) && byName.TryGetValue(name ?? Unnamed, out binding))
			{
				return binding;
			}
			return null;
		}

		/// <summary>Puts the binding under its type and the given name; returns the binding it replaced there.</summary>
		internal InjectionBinding Store(InjectionBinding binding, object name)
		{
			Dictionary<object, InjectionBinding> byName;
			if (!bindings.TryGetValue(binding.key, out byName))
			{
				byName = new Dictionary<object, InjectionBinding>();
				bindings[binding.key] = byName;
			}
			InjectionBinding previous;
			byName.TryGetValue(name ?? Unnamed, out previous);
			byName[name ?? Unnamed] = binding;
			return previous == binding ? null : previous;
		}

		/// <summary>Removes what stands under the type and name (only if it is the given binding, when one is given).</summary>
		internal InjectionBinding Remove(Type key, object name, InjectionBinding only)
		{
			Dictionary<object, InjectionBinding> byName;
			InjectionBinding binding;
			if (!bindings.TryGetValue(key, out byName) || !byName.TryGetValue(name ?? Unnamed, out binding))
			{
				return null;
			}
			if (only != null && binding != only)
			{
				return null;
			}
			byName.Remove(name ?? Unnamed);
			if (byName.Count == 0)
			{
				bindings.Remove(key);
			}
			return binding;
		}

		/// <summary>Moves a binding from its old name to its new one; an unnamed binding it replaced when bound comes back.</summary>
		internal void Rename(InjectionBinding binding, object oldName)
		{
			if (Remove(binding.key, oldName, binding) != null && binding.displaced != null)
			{
				Store(binding.displaced, oldName);
			}
			binding.displaced = null;
			Store(binding, binding.name);
			if (binding.isCrossContext)
			{
				ShareCrossContext(binding, oldName, true);
				ShareCrossContext(binding, null, false);
			}
		}

		/// <summary>Adds the binding to (or removes it from) the bindings every context sees; a plain binder has none.</summary>
		internal virtual void ShareCrossContext(InjectionBinding binding, object name, bool remove)
		{
		}

		/// <summary>
		/// Hands out what a binding of this binder stands for: its value, its singleton, or a new instance, which the
		/// asking binder's injector makes (so a cross-context binding's new instance gets the asking context's values).
		/// </summary>
		internal object Resolve(InjectionBinding binding, InjectionBinder asking)
		{
			switch (binding.type)
			{
				case InjectionBindingType.VALUE:
					// A value gets its own [Inject] properties set when it is first handed out.
					if (!binding.valueInjected)
					{
						binding.valueInjected = true;
						object ignored;
						if (binding.value != null && !binding.value.GetType().IsValueType && !(binding.value is string) && !injectedValues.TryGetValue(binding.value, out ignored))
						{
							injectedValues.Add(binding.value, null);
							injector.Inject(binding.value, false);
						}
					}
					return binding.value;
				case InjectionBindingType.SINGLETON:
					if (binding.instance == null)
					{
						Injector own = injector as Injector;
						if (own != null)
						{
							// Kept before injection, so two singletons that inject each other get each other.
							binding.instance = own.Construct((Type)binding.value);
							own.Inject(binding.instance, false);
						}
						else
						{
							binding.instance = injector.Instantiate((Type)binding.value);
						}
					}
					return binding.instance;
				default:
					return asking.injector.Instantiate((Type)binding.value);
			}
		}

		/// <summary>Binds values by their types for the injections made until PopTemporaryValues.</summary>
		internal void PushTemporaryValues(IList<KeyValuePair<Type, object>> values)
		{
			Dictionary<Type, InjectionBinding> layer = new Dictionary<Type, InjectionBinding>();
			foreach (KeyValuePair<Type, object> pair in values)
			{
				layer[pair.Key] = InjectionBinding.Temporary(this, pair.Key, pair.Value);
			}
			temporaryValues.Add(layer);
		}

		internal void PopTemporaryValues()
		{
			temporaryValues.RemoveAt(temporaryValues.Count - 1);
		}

		internal static string Describe(Type key, object name)
		{
			string text = key == null ? "(null type)" : key.FullName ?? key.Name;
			if (name != null)
			{
				text += " named " + name.GetType().Name + "." + name;
			}
			return text;
		}
	}
}
