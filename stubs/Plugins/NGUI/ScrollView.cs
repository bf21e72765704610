// Stand-in for NGUI's scrolling (UIScrollView, UIDragScrollView, SpringPanel): the panel moves, its clip offset follows, springs run over frames.
using UnityEngine;

/// <summary>
/// Scrolls the content under its panel by moving the panel and offsetting its clip region the other way,
/// so the visible region stays put and the content slides under it. No input drives it headless, so drags
/// only happen when something calls it.
/// </summary>
public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
		Custom,
	}

	public enum DragEffect
	{
		None,
		Momentum,
		MomentumAndSpring,
	}

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool disableDragIfFits;
	public bool iOSDragEmulation = true;

	public OnDragNotification onDragFinished;

	/// <summary>How far the content is still moving on its own, per frame at 60 frames a second.</summary>
	public Vector3 currentMomentum = Vector3.zero;

	private UIPanel mPanel;
	private bool mPressed;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null)
			{
				mPanel = GetComponent<UIPanel>();
			}
			return mPanel;
		}
	}

	public bool canMoveHorizontally
	{
		get
		{
			return movement == Movement.Horizontal || movement == Movement.Unrestricted;
		}
	}

	public bool canMoveVertically
	{
		get
		{
			return movement == Movement.Vertical || movement == Movement.Unrestricted;
		}
	}

	/// <summary>The box around every widget under the scroll view, in the panel's space.</summary>
	public virtual Bounds bounds
	{
		get
		{
			Transform root = transform;
			bool found = false;
			Vector3 min = Vector3.zero;
			Vector3 max = Vector3.zero;
			foreach (UIWidget widget in GetComponentsInChildren<UIWidget>())
			{
				if (!widget.enabled)
				{
					continue;
				}
				foreach (Vector3 corner in widget.worldCorners)
				{
					Vector3 p = root.InverseTransformPoint(corner);
					if (!found)
					{
						min = p;
						max = p;
						found = true;
					}
					else
					{
						min = Vector3.Min(min, p);
						max = Vector3.Max(max, p);
					}
				}
			}
			Bounds b = new Bounds(min, Vector3.zero);
			b.Encapsulate(max);
			return b;
		}
	}

	/// <summary>Whether a drag may move the content: always, unless disableDragIfFits and the content fits the panel.</summary>
	protected virtual bool shouldMove
	{
		get
		{
			if (!disableDragIfFits)
			{
				return true;
			}
			if (panel == null)
			{
				return false;
			}
			Vector4 clip = panel.finalClipRegion;
			Bounds b = bounds;
			bool tooWide = b.size.x > clip.z;
			bool tooTall = b.size.y > clip.w;
			return (canMoveHorizontally && tooWide) || (canMoveVertically && tooTall);
		}
	}

	/// <summary>Moves the content by the given amount (panel space).</summary>
	public virtual void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		if (panel != null)
		{
			Vector2 offset = panel.clipOffset;
			offset.x -= relative.x;
			offset.y -= relative.y;
			panel.clipOffset = offset;
		}
	}

	/// <summary>Scrolls back to the start: the content's top-left corner at the panel's top-left corner.</summary>
	public void ResetPosition()
	{
		if (panel == null)
		{
			return;
		}
		DisableSpring();
		currentMomentum = Vector3.zero;
		Bounds b = bounds;
		Vector4 clip = panel.finalClipRegion;
		Vector3 offset = Vector3.zero;
		if (canMoveHorizontally)
		{
			offset.x = (clip.x - clip.z * 0.5f) - b.min.x;
		}
		if (canMoveVertically)
		{
			offset.y = (clip.y + clip.w * 0.5f) - b.max.y;
		}
		if (offset.x != 0f || offset.y != 0f)
		{
			MoveRelative(offset);
		}
	}

	/// <summary>Brings the content back inside the panel after its size changed.</summary>
	public void UpdatePosition()
	{
		RestrictWithinBounds(true);
	}

	/// <summary>Moves the content inside the panel's region, at once or by a spring; true when it had to move.</summary>
	private bool RestrictWithinBounds(bool instant)
	{
		if (panel == null)
		{
			return false;
		}
		Bounds b = bounds;
		Vector3 constraint = panel.CalculateConstrainOffset(b.min, b.max);
		if (!canMoveHorizontally)
		{
			constraint.x = 0f;
		}
		if (!canMoveVertically)
		{
			constraint.y = 0f;
		}
		if (constraint.sqrMagnitude <= 0.1f)
		{
			return false;
		}
		if (instant)
		{
			MoveRelative(constraint);
			currentMomentum = Vector3.zero;
		}
		else
		{
			SpringPanel.Begin(panel.cachedGameObject, transform.localPosition + constraint, 13f);
		}
		return true;
	}

	public void DisableSpring()
	{
		SpringPanel spring = GetComponent<SpringPanel>();
		if (spring != null)
		{
			spring.enabled = false;
		}
	}

	/// <summary>A press starts a drag; the release springs the content back inside and reports the end of the drag.</summary>
	public void Press(bool pressed)
	{
		if (pressed)
		{
			if (!shouldMove)
			{
				return;
			}
			mPressed = true;
			currentMomentum = Vector3.zero;
			DisableSpring();
		}
		else if (mPressed)
		{
			mPressed = false;
			if (dragEffect == DragEffect.MomentumAndSpring)
			{
				RestrictWithinBounds(false);
			}
			if (onDragFinished != null)
			{
				onDragFinished();
			}
		}
	}

	/// <summary>
	/// Follows the touch being dragged. NGUI reads the touch from UICamera; headless there is never a touch,
	/// so nothing moves.
	/// </summary>
	public virtual void Drag()
	{
	}

	/// <summary>Content let go with momentum keeps moving and slows down; then it springs back inside.</summary>
	protected virtual void LateUpdate()
	{
		if (mPressed || currentMomentum.sqrMagnitude < 0.0001f)
		{
			return;
		}
		float delta = Time.deltaTime;
		MoveRelative(currentMomentum * (delta * 60f));
		currentMomentum *= Mathf.Pow(0.9f, delta * 60f);
		if (currentMomentum.sqrMagnitude < 0.0001f)
		{
			currentMomentum = Vector3.zero;
			if (dragEffect == DragEffect.MomentumAndSpring)
			{
				RestrictWithinBounds(false);
			}
		}
	}
}

/// <summary>Passes the presses and drags on its object to a scroll view.</summary>
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	protected virtual void Start()
	{
		if (scrollView == null)
		{
			scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		}
	}

	protected virtual void OnPress(bool pressed)
	{
		if (enabled && scrollView != null)
		{
			scrollView.Press(pressed);
		}
	}

	protected virtual void OnDrag(Vector2 delta)
	{
		if (enabled && scrollView != null)
		{
			scrollView.Drag();
		}
	}
}

/// <summary>Springs a panel's position to a target over frames, moving its clip offset the other way, then calls onFinished.</summary>
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target;
	public float strength = 10f;
	public bool ignoreTimeScale;
	public OnFinished onFinished;

	/// <summary>How far the panel moved on the last frame.</summary>
	public Vector3 currentDelta = Vector3.zero;

	protected virtual void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		Transform t = transform;
		Vector3 before = t.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - (float)System.Math.Exp(-strength * delta));
		bool done = (after - target).sqrMagnitude < 0.01f;
		if (done)
		{
			after = target;
		}
		currentDelta = after - before;
		t.localPosition = after;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector2 offset = panel.clipOffset;
			offset.x -= currentDelta.x;
			offset.y -= currentDelta.y;
			panel.clipOffset = offset;
		}
		if (done)
		{
			enabled = false;
			if (onFinished != null)
			{
				onFinished();
			}
		}
	}

	/// <summary>Starts (or retargets) the spring on the object, adding it when missing.</summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel spring = go.GetComponent<SpringPanel>();
		if (spring == null)
		{
			spring = go.AddComponent<SpringPanel>();
		}
		spring.target = pos;
		spring.strength = strength;
		spring.onFinished = null;
		spring.currentDelta = Vector3.zero;
		spring.enabled = true;
		return spring;
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength, bool ignoreTimeScale)
	{
		SpringPanel spring = Begin(go, pos, strength);
		spring.ignoreTimeScale = ignoreTimeScale;
		return spring;
	}
}
