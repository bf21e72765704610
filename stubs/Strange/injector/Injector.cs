// Replacement for StrangeIoC's injector: creates instances and sets [Inject] properties (by type and name) from its binder, then calls [PostConstruct] methods.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using strange.extensions.injector.api;

namespace strange.extensions.injector.impl
{
	public class Injector : IInjector
	{
		/// <summary>Deeper than this, a chain of new instances is taken for a cycle of bindings.</summary>
		private const int MaxDepth = 200;

		private static readonly Dictionary<Type, InjectionInfo> infos = new Dictionary<Type, InjectionInfo>();

		private int depth;

		public IInjectionBinder binder { get; set; }

		public object Instantiate(Type type)
		{
			object instance = Construct(type);
			return Inject(instance, false);
		}

		public object Inject(object target)
		{
			return Inject(target, true);
		}

		public object Inject(object target, bool attemptConstructorInjection)
		{
			if (target == null)
			{
				return null;
			}
			InjectionInfo info = GetInfo(target.GetType());
			if (info.properties.Length == 0 && info.postConstructs.Length == 0)
			{
				return target;
			}
			Enter(target.GetType());
			try
			{
				foreach (InjectionPoint point in info.properties)
				{
					object value;
					try
					{
						value = binder.GetInstance(point.property.PropertyType, point.name);
					}
					catch (InjectionException e)
					{
						throw new InjectionException(e.Message + "\n  while injecting " + target.GetType().FullName + "." + point.property.Name);
					}
					Call(point.setter, target, new object[] { value });
				}
				foreach (MethodInfo method in info.postConstructs)
				{
					Call(method, target, new object[0]);
				}
			}
			finally
			{
				depth--;
			}
			return target;
		}

		public void Uninject(object target)
		{
			if (target == null)
			{
				return;
			}
			foreach (InjectionPoint point in GetInfo(target.GetType()).properties)
			{
				Type type = point.property.PropertyType;
				object empty = type.IsValueType ? Activator.CreateInstance(type) : null;
				Call(point.setter, target, new object[] { empty });
			}
		}

		/// <summary>Creates an instance with its constructor, the constructor's parameters resolved from the binder; no property injection.</summary>
		internal object Construct(Type type)
		{
			if (type.IsInterface || type.IsAbstract || type.ContainsGenericParameters)
			{
				throw new InjectionException("Cannot create an instance of " + type.FullName + ": bind it To a concrete class or ToValue");
			}
			ConstructorInfo[] constructors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public);
			ConstructorInfo chosen = null;
			foreach (ConstructorInfo constructor in constructors)
			{
				if (chosen == null || constructor.GetParameters().Length < chosen.GetParameters().Length)
				{
					chosen = constructor;
				}
			}
			if (chosen == null)
			{
				chosen = type.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			}
			if (chosen == null)
			{
				if (type.IsValueType)
				{
					return Activator.CreateInstance(type);
				}
				throw new InjectionException("Cannot create an instance of " + type.FullName + ": it has no usable constructor");
			}
			ParameterInfo[] parameters = chosen.GetParameters();
			object[] arguments = new object[parameters.Length];
			if (parameters.Length > 0)
			{
				Enter(type);
				try
				{
					for (int i = 0; i < parameters.Length; i++)
					{
						try
						{
							arguments[i] = binder.GetInstance(parameters[i].ParameterType, null);
						}
						catch (InjectionException e)
						{
							throw new InjectionException(e.Message + "\n  while constructing " + type.FullName + " (parameter " + parameters[i].Name + ")");
						}
					}
				}
				finally
				{
					depth--;
				}
			}
			try
			{
				return chosen.Invoke(arguments);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		private void Enter(Type type)
		{
			depth++;
			if (depth > MaxDepth)
			{
				depth--;
				throw new InjectionException("Injection nested too deep at " + type.FullName + ": the bindings form a cycle of new instances");
			}
		}

		private static void Call(MethodInfo method, object target, object[] arguments)
		{
			try
			{
				method.Invoke(target, arguments);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		private static InjectionInfo GetInfo(Type type)
		{
			lock (infos)
			{
				InjectionInfo info;
				if (!infos.TryGetValue(type, out info))
				{
					info = new InjectionInfo(type);
					infos[type] = info;
				}
				return info;
			}
		}

		private sealed class InjectionPoint
		{
			public PropertyInfo property;
			public MethodInfo setter;
			public object name;
		}

		/// <summary>The [Inject] properties and [PostConstruct] methods of a class, base classes first.</summary>
		private sealed class InjectionInfo
		{
			public readonly InjectionPoint[] properties;
			public readonly MethodInfo[] postConstructs;

			public InjectionInfo(Type type)
			{
				List<Type> chain = new List<Type>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					chain.Insert(0, t);
				}
				const BindingFlags declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				List<InjectionPoint> points = new List<InjectionPoint>();
				List<MethodInfo> methods = new List<MethodInfo>();
				HashSet<MethodInfo> seenMethods = new HashSet<MethodInfo>();
				foreach (Type t in chain)
				{
					foreach (PropertyInfo property in t.GetProperties(declared))
					{
						InjectAttribute attribute = (InjectAttribute)Attribute.GetCustomAttribute(property, typeof(InjectAttribute), false);
						if (attribute == null)
						{
							continue;
						}
						MethodInfo setter = property.GetSetMethod(true);
						if (setter == null)
						{
							throw new InjectionException("[Inject] property " + type.FullName + "." + property.Name + " has no setter");
						}
						points.Add(new InjectionPoint { property = property, setter = setter, name = attribute.name });
					}
					foreach (MethodInfo method in t.GetMethods(declared))
					{
						if (Attribute.GetCustomAttribute(method, typeof(PostConstructAttribute), false) == null)
						{
							continue;
						}
						// A [PostConstruct] override of a [PostConstruct] method runs once (virtual call through the first).
						if (seenMethods.Add(method.GetBaseDefinition()))
						{
							methods.Add(method);
						}
					}
				}
				properties = points.ToArray();
				postConstructs = methods.ToArray();
			}
		}
	}
}
