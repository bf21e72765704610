/*
 * Rotates a node about its local Y axis as drag deltas arrive, and reports drag start and end
 * through optional handlers. Disabling the component tweens the node back to defaultY over 0.25
 * seconds.
 */
using UnityEngine;
using RalveZa;

public class RotateItemOnDrag : MonoBehaviour {
	
	public Transform nodeToRotate;

	private bool isDragging;
	private bool wasDragging;
	
	private float DRAG_THRESHOLD = 0.1f;	
	
	public delegate void OnDragFinished();
	public delegate void OnDragStarted();
    
    public float defaultY = 210f;
    
    public OnDragFinished dragFinishedHandler;
    public OnDragStarted dragStartedHandler;

	void Update()
	{
		// Comparing against last frame's state fires each handler once per transition, on the
		// first Update after the change.
		if (wasDragging && !isDragging)
		{
			if (dragFinishedHandler != null)
			{
				dragFinishedHandler();
			}
		}
		else if (!wasDragging && isDragging)
		{
			if (dragStartedHandler != null)
			{
				dragStartedHandler();	
			}
		}
		
		wasDragging = isDragging;
	}
	
	void OnDragEnd()
	{
		isDragging = false;  
	}

	void OnDrag(Vector2 delta)
	{
        if (enabled == false)
        {
			return;
        }
		
		Vector3 newRotation = nodeToRotate.localEulerAngles;
		nodeToRotate.localRotation = Quaternion.Euler(newRotation.x, newRotation.y - delta.x, newRotation.z);

		// Only a rightward delta of at least 0.1 marks a drag; smaller or leftward moves still
		// rotate the node.
		if (delta.x >= DRAG_THRESHOLD)
		{
			isDragging = true;
		}
	}
	
	void OnDisable()
	{
        if (nodeToRotate == null)
        {
            return;
        }
        
		Vector3 rotation = nodeToRotate.localEulerAngles;
		rotation.y = defaultY;
		nodeToRotate.localEularAnglesTo(0.25f, rotation, false);

		isDragging = false;
	}
}
