/*
 * Turns touch drags into camera pans across the map, with a coasting slide after release.
 * OnDragStart and OnDrag record the world-space movement between successive touch points. Apply
 * runs once per frame with the camera state: it adds that movement to both the focal point and the
 * position, then hands the state to the view. Apply also keeps the last few per-frame deltas,
 * which OnDragEnd averages into a release velocity that later Apply calls decay by friction. Init
 * must run first, because the view is fetched there.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
[RequireComponent (typeof(MatchCameraView))]
public class MatchCameraDragLogic : MonoBehaviour
{
	/// <summary>
	/// Size of the window of per-frame deltas that OnDragEnd averages.
	/// </summary>
	const int MaxDeltaCount = 5;

	[Range(0.2f, 12f)]
	public float releaseFriction = 3.07f;

	[Range(0, 40f)]
	public float releaseVelocityMultiplier = 0f;

	public bool isDragging { get; private set; }

	MatchCameraView view;
	Vector3 dragWorldDelta;
	bool dragEnded;
	Vector2 prevTouchPos;

	Vector3 releaseVelocity;
	Queue<Vector3> prevDragDeltas = new Queue<Vector3>();

	public void Init()
	{
		view = GetComponent<MatchCameraView>();

		releaseVelocity = Vector3.zero;
	}

	public void OnDragStart(Vector2 startPos, Vector2 dragDelta)
	{
		prevTouchPos = startPos;
		dragWorldDelta = Vector3.zero;

		isDragging = true;
		dragEnded = false;

		releaseVelocity = Vector3.zero;
	}

	public void OnDrag(Vector2 position, Vector2 dragDelta)
	{			
		isDragging = true;
		dragEnded = false;
			
		releaseVelocity = Vector3.zero;

		Vector3 prevMousePosWorld = view.ViewportToWorldPosOnMap(prevTouchPos.x / Screen.width, prevTouchPos.y / Screen.height);
        Vector3 mousePosWorld = view.ViewportToWorldPosOnMap(position.x / Screen.width, position.y / Screen.height);
        // Previous minus current, so the camera moves opposite to the finger and the map appears
        // to follow it; y is zeroed to keep panning flat.
        dragWorldDelta = prevMousePosWorld - mousePosWorld;
		dragWorldDelta.y = 0f;

		prevTouchPos = position;

        // Each axis is tested on its own. If that axis alone would carry the focal point outside
        // mapBounds, its delta is cut to a quarter, which resists the drag without blocking the
        // other axis.
        Vector3 fp = view.cameraState.focalPoint;
        if (!view.mapBounds.Contains(fp + new Vector3(dragWorldDelta.x, 0, 0)))
            dragWorldDelta.x *= 0.25f;
        if (!view.mapBounds.Contains(fp + new Vector3(0, 0, dragWorldDelta.z)))
            dragWorldDelta.z *= 0.25f;
	}

	public void OnDragEnd(Vector2 endPos, Vector2 dragDelta)
	{
		isDragging = false;
		dragEnded = true;

		Vector3 releaseVelocityAverage = Vector3.zero;
		// Example: queued deltas (1,0,0) and (3,0,0) average to (2,0,0), and a multiplier of 10
		// gives a velocity of (20,0,0). Dequeuing empties the queue for the next drag.
		if (prevDragDeltas.Count > 0)
		{
			int count = prevDragDeltas.Count;
			while (prevDragDeltas.Count > 0)
			{
				releaseVelocityAverage += prevDragDeltas.Dequeue();
			}
			releaseVelocityAverage /= count;
		}

		releaseVelocity = releaseVelocityAverage * releaseVelocityMultiplier;
		releaseVelocity.y = 0f;
	}
		
	public void Apply(CameraStateVO state)
	{
		if(dragEnded)
		{
			// Each frame the velocity loses releaseFriction*deltaTime of itself; at 3.07 and 60
			// fps that is about 5% per frame, until the magnitude drops below 0.01.
			Vector3 friction = releaseVelocity * releaseFriction;
			releaseVelocity -= friction * Time.deltaTime;

			Vector3 appliedVelocity = releaseVelocity * Time.deltaTime;

			state.focalPoint += appliedVelocity;
			state.position += appliedVelocity;

			view.ApplyState(state);

			if(releaseVelocity.magnitude < .01f)
			{
				dragEnded = false;
			}
		}
		else if (isDragging)
		{
			// Keeps the queue bounded by dropping the oldest delta once MaxDeltaCount is reached.
			if (prevDragDeltas.Count == MaxDeltaCount)
			{
				prevDragDeltas.Dequeue();
			}
			prevDragDeltas.Enqueue(dragWorldDelta);

			state.focalPoint += dragWorldDelta;
			state.position += dragWorldDelta;

			view.ApplyState(state);

			// Cleared so that a frame with no new OnDrag adds zero movement, and queues a zero
			// delta.
			dragWorldDelta = Vector3.zero;
		}
	}
}
}
