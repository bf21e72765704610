using UnityEngine;

/// <summary>
/// Keeps the focus target on the ground plane, zOffset ahead of this transform.
/// </summary>
public class CameraGroundFocus : MonoBehaviour {

	public Transform focusTarget;

	public float zOffset = 1f;
	
	// Update is called once per frame
	public void Update () 
	{
		focusTarget.localPosition = new Vector3(transform.localPosition.x,0f,transform.localPosition.z + zOffset);
	}
}
