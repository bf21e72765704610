// Stand-in for NGUI's UICamera: the static event hooks and input state the game sets and reads; the host's taps (Tap) and drags (Press, Drag, Release) are sent as a touch would send them.
using UnityEngine;

/// <summary>
/// Sits on a UI camera. It turns touches into OnPress/OnClick messages, or, once the game has set inputOverride,
/// into calls of the static hooks below. Headless, the host's typed taps are the touches (Tap).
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

	/// <summary>
	/// A tap on the object, as a finger's: the pointer goes to the object's screen point under the camera that
	/// draws its layer, then the object is pressed, released and clicked.
	/// </summary>
	public static void Tap(GameObject go)
	{
		Tap(go, ScreenPoint(go));
	}

	/// <summary>The object's screen point under the camera that draws its layer.</summary>
	private static Vector3 ScreenPoint(GameObject go)
	{
		Camera camera = Camera.main;
		foreach (Camera candidate in Object.FindObjectsOfType<Camera>())
		{
			if ((candidate.cullingMask & (1 << go.layer)) != 0 && (candidate.GetComponent<UICamera>() != null || camera == null))
			{
				camera = candidate;
			}
		}
		return camera != null ? camera.WorldToScreenPoint(go.transform.position) : go.transform.position;
	}

	/// <summary>A tap on the object with the pointer at that screen point (e.g. a tile of the map that one collider covers).</summary>
	public static void Tap(GameObject go, Vector3 point)
	{
		PutDown(go, point);
		Press(go, false);
		if (!inputOverride)
		{
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
		else if (onClick != null)
		{
			onClick(go);
		}
	}

	/// <summary>A finger put down on the object at its screen point, the start of a drag (Drag, then Release).</summary>
	public static void Press(GameObject go)
	{
		PutDown(go, ScreenPoint(go));
	}

	/// <summary>The pointer goes to that screen point over the object, which is pressed.</summary>
	private static void PutDown(GameObject go, Vector3 point)
	{
		Input.mousePosition = point;
		lastTouchPosition = new Vector2(point.x, point.y);
		hoveredObject = go;
		Press(go, true);
	}

	/// <summary>The pressed finger moves by delta screen pixels: the pressed object gets OnDragStart on the first move, then OnDrag.</summary>
	public static void Drag(GameObject go, Vector2 delta, bool first)
	{
		lastTouchPosition += delta;
		Input.mousePosition = new Vector3(lastTouchPosition.x, lastTouchPosition.y, 0f);
		if (!inputOverride)
		{
			if (first)
			{
				go.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
			}
			go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
			return;
		}
		if (first && onDragStart != null)
		{
			onDragStart(go);
		}
		if (onDrag != null)
		{
			onDrag(go, delta);
		}
	}

	/// <summary>The dragging finger lifts: OnDragEnd, then the release (a drag is no click).</summary>
	public static void Release(GameObject go)
	{
		if (!inputOverride)
		{
			go.SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
		}
		else if (onDragEnd != null)
		{
			onDragEnd(go);
		}
		Press(go, false);
	}

	private static void Press(GameObject go, bool isDown)
	{
		if (!inputOverride)
		{
			go.SendMessage("OnPress", isDown, SendMessageOptions.DontRequireReceiver);
		}
		else if (onPress != null)
		{
			onPress(go, isDown);
		}
	}
}
