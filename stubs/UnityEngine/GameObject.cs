// Stand-in for Unity's UnityEngine.GameObject: components, activation (with the MonoBehaviour life cycle), tags, layers, finding and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool isAsset;
		internal bool suspended;
		internal bool dontDestroyOnLoad;
		private string tagValue = "Untagged";
		private Transform transformValue;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, new Type[0])
		{
		}

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			isAsset = EngineLoop.buildingAsset;
			transformValue = new Transform();
			transformValue.Attach(this);
			this.components.Add(transformValue);
			if (!isAsset)
			{
				EngineLoop.RegisterGameObject(this);
			}
			if (components != null)
			{
				foreach (Type type in components)
				{
					AddComponent(type);
				}
			}
		}

		public Transform transform
		{
			get { return transformValue; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		/// <summary>
		/// Any int is stored here, unlike Unity, which accepts only layers 0 to 31 and logs an
		/// error for any other value.
		/// </summary>
		public int layer { get; set; }

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public string tag
		{
			get { return tagValue; }
			// Any other string is stored as given in this stub, unlike Unity, which throws for a
			// tag not defined in its tag manager.
			set { tagValue = string.IsNullOrEmpty(value) ? "Untagged" : value; }
		}

		public bool CompareTag(string tag)
		{
			// This stub only compares strings, unlike Unity, which also logs an error when the tag
			// is not defined.
			return tagValue == tag;
		}

		public bool activeSelf
		{
			get { return activeSelfValue; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || isAsset || suspended || !activeSelfValue)
				{
					return false;
				}
				Transform parent = transformValue.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		[Obsolete]
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (destroyed || activeSelfValue == value)
			{
				return;
			}
			bool wasActive = activeInHierarchy;
			activeSelfValue = value;
			bool isActive = activeInHierarchy;
			if (!wasActive && isActive)
			{
				Lifecycle.ActivateTree(this);
			}
			else if (wasActive && !isActive)
			{
				Lifecycle.DeactivateTree(this);
			}
		}

		// ---- components ----

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (destroyed || componentType == null)
			{
				return null;
			}
			if (componentType.IsAbstract || componentType.IsInterface || !typeof(Component).IsAssignableFrom(componentType))
			{
				Debug.LogError("AddComponent: cannot add " + componentType.FullName + " to " + name);
				return null;
			}
			if (componentType == typeof(Transform))
			{
				return transformValue;
			}
			foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type required in require.requiredTypes)
				{
					if (required != null && required != componentType && GetComponent(required) == null && !required.IsAbstract)
					{
						AddComponent(required);
					}
				}
			}
			Component component = (Component)Activator.CreateInstance(componentType, true);
			component.Attach(this);
			components.Add(component);
			if (!isAsset)
			{
				EngineLoop.RegisterComponent(component);
			}
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null && activeInHierarchy)
			{
				Lifecycle.ActivateBehaviour(behaviour);
			}
			else if (behaviour == null && activeInHierarchy)
			{
				component.OnActivated();
			}
			return component;
		}

		/// <summary>Adds a component without its required components or life cycle (for cloning).</summary>
		internal Component AttachNewComponent(Type componentType)
		{
			Component component = (Component)Activator.CreateInstance(componentType, true);
			component.Attach(this);
			components.Add(component);
			if (!isAsset)
			{
				EngineLoop.RegisterComponent(component);
			}
			return component;
		}

		internal void RemoveComponent(Component component)
		{
			components.Remove(component);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T && !c.destroyed)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && (c.GetType().Name == type || c.GetType().FullName == type))
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			CollectComponents(list);
			return list.ToArray();
		}

		internal void CollectComponents<T>(List<T> list)
		{
			foreach (Component c in components)
			{
				if (c is T && !c.destroyed)
				{
					list.Add((T)(object)c);
				}
			}
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(this, list, includeInactive);
			return list.ToArray();
		}

		private static void CollectInChildren<T>(GameObject go, List<T> list, bool includeInactive)
		{
			if (!includeInactive && !go.activeInHierarchy && !go.isAsset)
			{
				return;
			}
			if (!includeInactive && go.isAsset && !go.activeSelfValue)
			{
				return;
			}
			go.CollectComponents(list);
			foreach (Transform child in go.transformValue.children)
			{
				CollectInChildren(child.gameObject, list, includeInactive);
			}
		}

		public T GetComponentInParent<T>()
		{
			T[] all = GetComponentsInParent<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInParent<T>()
		{
			return GetComponentsInParent<T>(false);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			for (Transform t = transformValue; t != null; t = t.parent)
			{
				GameObject go = t.gameObject;
				if (includeInactive || go.activeInHierarchy || go.isAsset)
				{
					go.CollectComponents(list);
				}
			}
			return list.ToArray();
		}

		// ---- finding ----

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			bool fromRoot = name.StartsWith("/");
			string path = fromRoot ? name.Substring(1) : name;
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			string rest = slash < 0 ? null : path.Substring(slash + 1);
			foreach (GameObject go in EngineLoop.LiveGameObjects())
			{
				if (go.name != first || !go.activeInHierarchy || (fromRoot && go.transform.parent != null))
				{
					continue;
				}
				if (rest == null)
				{
					return go;
				}
				Transform found = go.transform.Find(rest);
				if (found != null && found.gameObject.activeInHierarchy)
				{
					return found.gameObject;
				}
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// An undefined tag gives null in this stub, unlike Unity, which throws a
			// UnityException for it.
			foreach (GameObject go in EngineLoop.LiveGameObjects())
			{
				if (go.tagValue == tag && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in EngineLoop.LiveGameObjects())
			{
				if (go.tagValue == tag && go.activeInHierarchy)
				{
					list.Add(go);
				}
			}
			return list.ToArray();
		}

		// ---- messages ----

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver, false);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver, true);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options, false);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			SendMessage(methodName, value, options, true);
		}

		private void SendMessage(string methodName, object value, SendMessageOptions options, bool hasValue)
		{
			bool received = Deliver(methodName, value, hasValue);
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name + "!");
			}
		}

		public void BroadcastMessage(string methodName)
		{
			BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver, false);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver, true);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options, false);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			BroadcastMessage(methodName, parameter, options, true);
		}

		private void BroadcastMessage(string methodName, object value, SendMessageOptions options, bool hasValue)
		{
			bool received = Broadcast(this, methodName, value, hasValue);
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver on " + name + "!");
			}
		}

		private static bool Broadcast(GameObject go, string methodName, object value, bool hasValue)
		{
			if (!go.activeInHierarchy)
			{
				return false;
			}
			bool received = go.Deliver(methodName, value, hasValue);
			foreach (Transform child in go.transformValue.children.ToArray())
			{
				received |= Broadcast(child.gameObject, methodName, value, hasValue);
			}
			return received;
		}

		internal bool Deliver(string methodName, object value, bool hasValue)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour behaviour = c as MonoBehaviour;
				if (behaviour == null || behaviour.destroyed)
				{
					continue;
				}
				MethodInfo method = Lifecycle.FindMessageMethod(behaviour.GetType(), methodName, value, hasValue);
				if (method == null)
				{
					continue;
				}
				received = true;
				object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
				Lifecycle.Invoke(behaviour, method, args);
			}
			return received;
		}
	}
}
