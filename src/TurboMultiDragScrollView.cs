using UnityEngine;
using System.Collections.Generic;

using RalveZa;

/// <summary>
/// draggable scroll view. in order to use this, attatch one to the panel object
/// that will contain all multiple scroll views being used, and then attatch the main panel
/// and all other panels will to it so all scroll views are listening to the same drag input
/// </summary>
public class TurboMultiDragScrollView : MonoBehaviour
{
    /// <summary>
    /// The smallest movement, in world units, that locks the drag to one axis.
    /// </summary>
    public static float AXIS_LOCK_THRESHOLD = 0.01f;

	/// <summary>
	/// Scroll views that should respond to the drag motion as well.
	/// </summary>
	
	public List<UIScrollView> scrollViews;
	
	/// <summary>
	/// If set to true, scroll view will axis lock while being used. when changing axis from one to the other, release first
	/// </summary>
	
	public bool axisLocking = true;
    public UIScrollView.Movement allowedAxis = UIScrollView.Movement.Unrestricted;

	/// <summary>
	/// Press event provided by UICamera.
	/// </summary>

	void OnPress (bool isDown)
	{
		if (scrollViews != null && enabled && NGUITools.GetActive(gameObject))
		{
			foreach( UIScrollView scrollView in scrollViews )
			{
				if (scrollView != null && NGUITools.GetActive(scrollView))
				{
						scrollView.Press(isDown);
				}
			}
		}

        // Releasing the press unlocks the axis so the next drag can choose again.
        if (!isDown)
        {
            ClearAllowedAxis();
        }
    }

    void ClearAllowedAxis()
    {
        allowedAxis = UIScrollView.Movement.Unrestricted;
    }

    void OnDragEnd()
    {
        ClearAllowedAxis();
    }

    void OnClick()
    {
        ClearAllowedAxis();
    }

    /// <summary>
    /// Drag event provided by UICamera.
    /// </summary>

    void OnDrag(Vector2 delta)
	{
		if (scrollViews != null && NGUITools.GetActive(this))
		{
			foreach( UIScrollView scrollView in scrollViews )
			{
				// Once locked, only scroll views whose movement matches the locked axis keep
				// receiving drags, while unrestricted views stop.
				if (scrollView != null && NGUITools.GetActive(scrollView) && (scrollView.movement == allowedAxis || allowedAxis == UIScrollView.Movement.Unrestricted))
				{
					{
						Vector3 prev = scrollView.transform.position;

                        scrollView.Drag();

                        Vector3 newPosition = scrollView.transform.position;

                        UpdateAxisLock(prev, newPosition);
                    }
				}
			}
		}
	}

    private void UpdateAxisLock(Vector3 previousPosition, Vector3 newPosition)
    {
        // The axis is chosen once, from the first drag that moves a view by at least the
        // threshold.
        if (allowedAxis == UIScrollView.Movement.Unrestricted && previousPosition != newPosition)
        {
            // set the allowed axis only if smth has been set is different positions
            Vector3 direction = newPosition - previousPosition;

            // Horizontal wins only when x clearly exceeds y; an equal move of at least the
            // threshold locks vertical.
            if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y) && Mathf.Abs(direction.x) >= TurboMultiDragScrollView.AXIS_LOCK_THRESHOLD)
            {
                allowedAxis = UIScrollView.Movement.Horizontal;
            }
            else if (Mathf.Abs(direction.y) >= TurboMultiDragScrollView.AXIS_LOCK_THRESHOLD)
            {
                allowedAxis = UIScrollView.Movement.Vertical;
            }
        }
    }
}
