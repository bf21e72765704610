/*
 * Sets the camera's pitch from vertical drags and keeps it across sessions in PlayerPrefs. Init
 * restores a saved tilt when it lies within 36..88 degrees. OnDrag adjusts and clamps the tilt,
 * OnDragEnd saves it, and Apply writes it as the state's rotation on every call.
 */
using UnityEngine;

namespace RalveZa
{
[RequireComponent(typeof(MatchCameraView))]
public class MatchCameraTiltLogic : MonoBehaviour
{
    private const float MIN_TILT = 36;
    private const float MAX_TILT = 88;

    [Range(MIN_TILT, MAX_TILT)]
    public float currentTilt;
	
	public bool isTilting { get; private set; }

	MatchCameraView view;

    float lastSetTilt;

    [Range(0, 100f)]
    public float dragWeight = 35f;

	
	public void Init()
	{
		view = GetComponent<MatchCameraView>();
		
		isTilting = false;

        if (PlayerPrefs.HasKey(PlayerPrefsFloat.MATCH_CAMERA_TILT.key))
        {
            lastSetTilt = PlayerPrefs.GetFloat(PlayerPrefsFloat.MATCH_CAMERA_TILT.key);
            // An out-of-range saved value is ignored, so the inspector value stays.
            if (lastSetTilt <= MAX_TILT && lastSetTilt >= MIN_TILT)
            {
                currentTilt = lastSetTilt;
            }
        }
	}

	public void OnDragStart(Vector2 startPos, Vector2 dragDelta)
	{
		isTilting = true;
	}

	public void OnDrag(Vector2 position, Vector2 dragDelta)
	{
		// Example: an upward drag of 108 pixels on a 1080-high screen with weight 35 lowers the
		// tilt by 3.5 degrees.
		currentTilt -= (dragDelta.y / Screen.height) * dragWeight;
		currentTilt = Mathf.Clamp(currentTilt, MIN_TILT, MAX_TILT);

		lastSetTilt = currentTilt;
	}

	public void OnDragEnd(Vector2 endPos, Vector2 dragDelta)
	{
		isTilting = false;
		// The tilt is saved only when a drag ends, not during it.
		PlayerPrefs.SetFloat(PlayerPrefsFloat.MATCH_CAMERA_TILT.key, lastSetTilt);
	}

	public void Apply(CameraStateVO state)
	{
		// Yaw and roll are always zero; only the pitch comes from this component.
		state.rotation = Quaternion.Euler(currentTilt, 0.0f, 0.0f);

		view.ApplyState(state);
	}
}
}
