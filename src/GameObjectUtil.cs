using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Helpers on game object trees: children, components, layers and renderers.
	/// </summary>
	public static class GameObjectUtil
	{
		public static void DestroyAllChildren(this GameObject parent)
		{
			DestroyAllChildren(parent.transform);
		}

		/// <summary>
		/// Destroys every child; Destroy takes effect at the end of the frame.
		/// </summary>
		public static void DestroyAllChildren(this Transform parent)
		{
			for (int i = parent.childCount - 1; i >= 0; i--)
			{
				Object.Destroy(parent.GetChild(i).gameObject);
			}
		}

		/// <summary>
		/// Destroys every component of the object but its Transform.
		/// </summary>
		public static void DestroyAllComponents(Transform target)
		{
			foreach (Component component in target.GetComponents<Component>())
			{
				if (!(component is Transform))
				{
					Object.Destroy(component);
				}
			}
		}

		public static void SetLayerRecursive(GameObject root, string layerName)
		{
			SetLayerRecursive(root, LayerMask.NameToLayer(layerName));
		}

		public static void SetLayerRecursive(GameObject root, int layer)
		{
			root.layer = layer;
			foreach (Transform child in root.transform)
			{
				SetLayerRecursive(child.gameObject, layer);
			}
		}

		/// <summary>
		/// Puts child under parent, keeping its local position, rotation and scale, and gives it the
		/// parent's layer.
		/// </summary>
		public static void AddChild(GameObject parent, GameObject child)
		{
			Transform childTransform = child.transform;
			Vector3 localPosition = childTransform.localPosition;
			Quaternion localRotation = childTransform.localRotation;
			Vector3 localScale = childTransform.localScale;

			childTransform.parent = parent.transform;
			childTransform.localPosition = localPosition;
			childTransform.localRotation = localRotation;
			childTransform.localScale = localScale;
			child.layer = parent.layer;
		}

		public static T GetAndAddIfMissingComponent<T>(this GameObject target) where T : Component
		{
			T component = target.GetComponent<T>();
			return component != null ? component : target.AddComponent<T>();
		}

		/// <summary>
		/// The component T of the active object with the tag; null when there is no such object.
		/// </summary>
		public static T GetTaggedGameObjectWithComponent<T>(string tag) where T : Component
		{
			GameObject tagged = GameObject.FindWithTag(tag);
			return tagged != null ? tagged.GetComponent<T>() : null;
		}

		public static void DisableAllRenderers(GameObject root)
		{
			SetRenderersEnabled(root, false);
		}

		public static void EnableAllRenderers(GameObject root)
		{
			SetRenderersEnabled(root, true);
		}

		static void SetRenderersEnabled(GameObject root, bool enabled)
		{
			foreach (Renderer renderer in root.GetComponentsInChildren<Renderer>(true))
			{
				renderer.enabled = enabled;
			}
		}
	}
}
