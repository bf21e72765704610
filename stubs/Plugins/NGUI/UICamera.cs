// Stand-in for NGUI's UICamera: the static event hooks and input state the game sets and reads; headless no input arrives, so no events are raised.
using UnityEngine;

/// <summary>
/// Sits on a UI camera. In NGUI it turns touches into OnPress/OnClick/... messages and calls the static hooks
/// below; nothing drives input headless, so the hooks only keep what the game assigns.
/// </summary>
public class UICamera : MonoBehaviour
{
	public enum ControlScheme
	{
		Mouse,
		Touch,
		Controller,
	}

	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void FloatDelegate(GameObject go, float delta);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);
	public delegate void ObjectDelegate(GameObject go, GameObject obj);

	public static VoidDelegate onClick;
	public static VoidDelegate onDoubleClick;
	public static BoolDelegate onHover;
	public static BoolDelegate onPress;
	public static BoolDelegate onSelect;
	public static FloatDelegate onScroll;
	public static VectorDelegate onDrag;
	public static VoidDelegate onDragStart;
	public static ObjectDelegate onDragOver;
	public static ObjectDelegate onDragOut;
	public static VoidDelegate onDragEnd;

	/// <summary>Set by the game when it handles input itself.</summary>
	public static bool inputOverride;

	public static ControlScheme currentScheme = ControlScheme.Touch;

	/// <summary>Where the last touch or click happened, in screen pixels.</summary>
	public static Vector2 lastTouchPosition = Vector2.zero;

	/// <summary>The object under the pointer (none headless).</summary>
	public static GameObject hoveredObject;

	/// <summary>Whether events go to objects with colliders rather than to widgets.</summary>
	public bool eventsGoToColliders;

	/// <summary>Whether the object is the one under the pointer.</summary>
	public static bool IsHighlighted(GameObject go)
	{
		return go != null && hoveredObject == go;
	}
}
