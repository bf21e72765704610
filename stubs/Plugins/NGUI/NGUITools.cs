// Stand-in for NGUI's NGUITools: the helpers the game calls to add children, find components above an object, activate, destroy, re-layer and re-order.
using UnityEngine;

public static class NGUITools
{
	/// <summary>A new empty child of the parent, on the parent's layer, at its origin.</summary>
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		Attach(parent, go);
		return go;
	}

	/// <summary>A copy of the prefab as a child of the parent, on the parent's layer, at its origin, named as the prefab.</summary>
	public static GameObject AddChild(this GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		if (go != null && prefab != null)
		{
			go.name = prefab.name;
			Attach(parent, go);
		}
		return go;
	}

	private static void Attach(GameObject parent, GameObject go)
	{
		if (parent == null)
		{
			return;
		}
		Transform t = go.transform;
		t.SetParent(parent.transform, false);
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	/// <summary>The nearest T on the object or above it.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go != null ? FindInParents<T>(go.transform) : null;
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null)
			{
				return comp;
			}
		}
		return null;
	}

	/// <summary>Destroys the object; a game object is taken out of its parent at once.</summary>
	public static void Destroy(Object obj)
	{
		if (obj == null)
		{
			return;
		}
		GameObject go = obj as GameObject;
		if (go != null)
		{
			go.transform.SetParent(null);
		}
		Object.Destroy(obj);
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	public static bool GetActive(Behaviour mb)
	{
		return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null)
		{
			go.SetActive(state);
		}
	}

	/// <summary>Puts the object and everything below it on the layer.</summary>
	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			SetLayer(t.GetChild(i).gameObject, layer);
		}
	}

	/// <summary>Adds the adjustment to the depth of every panel on or below the object, or else of every widget; returns 1 for panels, 2 for widgets, 0 for none.</summary>
	public static int AdjustDepth(GameObject go, int adjustment)
	{
		return AdjustDepth(go, adjustment, true);
	}

	/// <summary>
	/// The game calls AdjustDepth with a third, bool argument (a local change of NGUI's signature, meaning
	/// unknown): read here as whether inactive children count too.
	/// </summary>
	public static int AdjustDepth(GameObject go, int adjustment, bool includeInactive)
	{
		if (go == null)
		{
			return 0;
		}
		UIPanel[] panels = go.GetComponentsInChildren<UIPanel>(includeInactive);
		if (panels.Length > 0)
		{
			foreach (UIPanel panel in panels)
			{
				panel.depth += adjustment;
			}
			return 1;
		}
		UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>(includeInactive);
		foreach (UIWidget widget in widgets)
		{
			widget.depth += adjustment;
		}
		return widgets.Length > 0 ? 2 : 0;
	}

	/// <summary>The T on the object, added when missing.</summary>
	public static T AddMissingComponent<T>(this GameObject go) where T : Component
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
		{
			comp = go.AddComponent<T>();
		}
		return comp;
	}

	/// <summary>A random whole number from min to max, both included.</summary>
	public static int RandomRange(int min, int max)
	{
		if (min == max)
		{
			return min;
		}
		return Random.Range(min, max + 1);
	}
}
