// Stand-in for Unity's UnityEngine.Component and UnityEngine.Behaviour: the parts attached to a GameObject, their shortcuts and the enabled switch.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		private GameObject owner;

		internal void Attach(GameObject go)
		{
			owner = go;
		}

		public GameObject gameObject
		{
			get { return owner; }
		}

		/// <summary>Called when the owner becomes active in the hierarchy (engine components that start on their own).</summary>
		internal virtual void OnActivated()
		{
		}

		public Transform transform
		{
			get { return owner == null ? null : owner.transform; }
		}

		internal override string GetObjectName()
		{
			return owner == null ? base.GetObjectName() : owner.name;
		}

		internal override void SetObjectName(string value)
		{
			if (owner == null)
			{
				base.SetObjectName(value);
			}
			else
			{
				owner.name = value;
			}
		}

		public string tag
		{
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public bool CompareTag(string tag)
		{
			return owner.CompareTag(tag);
		}

		// ---- legacy shortcuts ----

		[Obsolete]
		public bool active
		{
			get { return owner.activeInHierarchy; }
			set { owner.SetActive(value); }
		}

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		// ---- components of the owner ----

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return owner.GetComponent(type);
		}

		public Component GetComponent(string type)
		{
			return owner.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return owner.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return owner.GetComponentInChildren<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return owner.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return owner.GetComponentsInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return owner.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return owner.GetComponentInParent<T>();
		}

		public T[] GetComponentsInParent<T>()
		{
			return owner.GetComponentsInParent<T>();
		}

		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			return owner.GetComponentsInParent<T>(includeInactive);
		}

		// ---- messages ----

		public void SendMessage(string methodName)
		{
			owner.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			owner.SendMessage(methodName, value);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			owner.SendMessage(methodName, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			owner.SendMessage(methodName, value, options);
		}

		public void BroadcastMessage(string methodName)
		{
			owner.BroadcastMessage(methodName);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			owner.BroadcastMessage(methodName, parameter);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			owner.BroadcastMessage(methodName, parameter, options);
		}
	}

	public class Behaviour : Component
	{
		private bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value)
				{
					return;
				}
				enabledValue = value;
				MonoBehaviour behaviour = this as MonoBehaviour;
				if (behaviour != null && !destroyed && gameObject != null && gameObject.activeInHierarchy)
				{
					if (value)
					{
						Lifecycle.Enable(behaviour);
					}
					else
					{
						Lifecycle.Disable(behaviour);
					}
				}
			}
		}

		internal void SetEnabledSilently(bool value)
		{
			enabledValue = value;
		}

		public bool isActiveAndEnabled
		{
			get { return enabledValue && !destroyed && gameObject != null && gameObject.activeInHierarchy; }
		}
	}
}
