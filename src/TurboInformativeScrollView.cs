/*
 * A scroll view that tells listeners about a drag only when the drag really moved it, found by
 * comparing its world position before and after the base Drag.
 */
using UnityEngine;

public class TurboInformativeScrollView : UIScrollView
{
    // to filter just a tiny tap
    public const float MOVEMENT_CRITERIA = 0.01f;
    public bool didMoveDuringDrag = false;

    public OnDragNotification OnActualDragging = null;

    // notifies listeners only when the drag actually moved the view
    public override void Drag()
    {
        didMoveDuringDrag = false;

        Vector3 oldPosition = transform.position;

        base.Drag();

        Vector3 newPosition = transform.position; 
        Vector3 moveDifference = newPosition - oldPosition;

        // A change of 0.01 or more on any single axis counts as movement. A 0.005 shift on every
        // axis is treated as a tap and raises nothing.
        if (Mathf.Abs(moveDifference.x) >= TurboInformativeScrollView.MOVEMENT_CRITERIA ||
            Mathf.Abs(moveDifference.y) >= TurboInformativeScrollView.MOVEMENT_CRITERIA ||
            Mathf.Abs(moveDifference.z) >= TurboInformativeScrollView.MOVEMENT_CRITERIA)
        {
            didMoveDuringDrag = true;
        }

        if (didMoveDuringDrag && OnActualDragging != null)
        {
            OnActualDragging();
        }
    }
}
