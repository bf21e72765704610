// Stand-in for Unity's UnityEngine.MonoBehaviour: the script base class, its coroutines, and the life-cycle messages (Awake, OnEnable, Start, OnDisable, OnDestroy...) called by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool onEnableCalled;
		internal bool started;
		internal bool startQueued;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartCoroutineNamed(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo method = Lifecycle.FindMessageMethod(GetType(), methodName, value, value != null);
			if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
			IEnumerator routine = (IEnumerator)method.Invoke(this, args);
			return StartCoroutineNamed(routine, methodName);
		}

		private Coroutine StartCoroutineNamed(IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				return null;
			}
			if (destroyed || gameObject == null || !gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return CoroutineScheduler.Start(this, routine, methodName);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			CoroutineScheduler.Stop(this, routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			CoroutineScheduler.Stop(this, routine);
		}

		public void StopCoroutine(string methodName)
		{
			CoroutineScheduler.Stop(this, methodName);
		}

		public void StopAllCoroutines()
		{
			CoroutineScheduler.StopAll(this);
		}
	}

	/// <summary>Calls the life-cycle messages by name on MonoBehaviours, as the engine does.</summary>
	internal static class Lifecycle
	{
		private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private static readonly Dictionary<(Type, string, int), MethodInfo> messageCache = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>The most-derived declaration of a message method with the given parameter count, or null.</summary>
		internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			(Type, string, int) key = (type, name, parameterCount);
			MethodInfo found;
			lock (messageCache)
			{
				if (messageCache.TryGetValue(key, out found))
				{
					return found;
				}
			}
			for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Declared))
				{
					if (m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
				}
				if (found != null)
				{
					break;
				}
			}
			lock (messageCache)
			{
				messageCache[key] = found;
			}
			return found;
		}

		private static bool IsEngineBase(Type t)
		{
			return t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object);
		}

		/// <summary>A method to call for SendMessage: one taking the value when given (or able to), else one without parameters.</summary>
		internal static MethodInfo FindMessageMethod(Type type, string name, object value, bool hasValue)
		{
			MethodInfo withValue = FindMethod(type, name, 1);
			if (withValue != null)
			{
				Type p = withValue.GetParameters()[0].ParameterType;
				bool fits = value == null ? (!p.IsValueType || Nullable.GetUnderlyingType(p) != null) : p.IsInstanceOfType(value);
				if (!fits)
				{
					withValue = null;
				}
			}
			MethodInfo without = FindMethod(type, name, 0);
			if (hasValue)
			{
				return withValue ?? without;
			}
			return without ?? withValue;
		}

		internal static object Invoke(Object target, MethodInfo method, object[] args)
		{
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e, target);
			}
			catch (Exception e)
			{
				Debug.LogException(e, target);
			}
			return null;
		}

		internal static void Send(Object target, string message)
		{
			MethodInfo method = FindMethod(target.GetType(), message, 0);
			if (method != null)
			{
				object result = Invoke(target, method, null);
				IEnumerator routine = result as IEnumerator;
				MonoBehaviour behaviour = target as MonoBehaviour;
				if (routine != null && behaviour != null && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
				{
					CoroutineScheduler.Start(behaviour, routine, message);
				}
			}
		}

		internal static void Send(Object target, string message, bool value)
		{
			MethodInfo method = FindMethod(target.GetType(), message, 1);
			if (method != null && method.GetParameters()[0].ParameterType == typeof(bool))
			{
				Invoke(target, method, new object[] { value });
			}
		}

		/// <summary>Awake (once) and OnEnable (when enabled) for a behaviour whose object is active in the hierarchy.</summary>
		internal static void ActivateBehaviour(MonoBehaviour behaviour)
		{
			if (behaviour.destroyed)
			{
				return;
			}
			if (!behaviour.awoken)
			{
				behaviour.awoken = true;
				Send(behaviour, "Awake");
			}
			if (behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
			{
				Enable(behaviour);
			}
		}

		internal static void Enable(MonoBehaviour behaviour)
		{
			if (behaviour.onEnableCalled || behaviour.destroyed)
			{
				return;
			}
			if (!behaviour.awoken)
			{
				ActivateBehaviour(behaviour);
				return;
			}
			behaviour.onEnableCalled = true;
			if (!behaviour.started && !behaviour.startQueued)
			{
				behaviour.startQueued = true;
				EngineLoop.QueueStart(behaviour);
			}
			Send(behaviour, "OnEnable");
		}

		internal static void Disable(MonoBehaviour behaviour)
		{
			if (!behaviour.onEnableCalled)
			{
				return;
			}
			behaviour.onEnableCalled = false;
			Send(behaviour, "OnDisable");
		}

		/// <summary>Runs for an object that just became active in the hierarchy, and its active children.</summary>
		internal static void ActivateTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour behaviour = c as MonoBehaviour;
				if (behaviour != null && go.activeInHierarchy)
				{
					ActivateBehaviour(behaviour);
				}
				else if (behaviour == null && go.activeInHierarchy)
				{
					c.OnActivated();
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeInHierarchy)
				{
					ActivateTree(child.gameObject);
				}
			}
		}

		/// <summary>Runs for an object that just stopped being active in the hierarchy, and its children that were active.</summary>
		internal static void DeactivateTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour behaviour = c as MonoBehaviour;
				if (behaviour != null)
				{
					CoroutineScheduler.StopAll(behaviour);
					Disable(behaviour);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf)
				{
					DeactivateTree(child.gameObject);
				}
			}
		}
	}
}
