/*
 * Steps the main camera between three preset poses on pinch gestures, tweening position and Euler
 * angles over half a second. Pinching in moves one step from ONE towards THREE, and pinching out
 * moves one step back. The pinching flag allows one step per gesture and is cleared on pinch end.
 * Handlers are attached to the EasyTouch static events in OnEnable and detached in OnDisable and
 * OnDestroy.
 */
using UnityEngine;

public class Pinch : MonoBehaviour {

	/// <summary>
	/// Starts at ONE, the enum's default value, so the first pinch in goes to the second preset.
	/// </summary>
	private CamPosition pos;

	bool pinching = false;
	Vector3 pos1 = new Vector3(10f, -55f, -47.5f);
	Vector3 rot1 = new Vector3(315, 0f, 0f);
	Vector3 pos2 = new Vector3(10f, -7.5f, -75f);
	Vector3 rot2 = new Vector3(359.8f, 0f, 0f);
	Vector3 pos3 = new Vector3(10f, -7.5f, -93f);
	Vector3 rot3 = new Vector3(359.9f, 0f, 0f);

	void OnEnable()
	{
		//subscribe to multitouch events

		//two fingers
		EasyTouch.On_TouchStart2Fingers += On_TouchStart2Fingers;

		//pinch
		EasyTouch.On_PinchIn += On_PinchIn;
		EasyTouch.On_PinchOut += On_PinchOut;
		EasyTouch.On_PinchEnd += On_PinchEnd;

		//cancel:    ( fingers up)
		EasyTouch.On_Cancel2Fingers += On_Cancel2Fingers;
	}

	void OnDisable()
	{
		UnsubscribeEvent();
	}

	void OnDestroy()
	{
		UnsubscribeEvent();
	}
	/// <summary>
	/// Runs from both OnDisable and OnDestroy; removing a handler that is not attached leaves the
	/// event unchanged.
	/// </summary>
	void UnsubscribeEvent()
	{
        
		EasyTouch.On_TouchStart2Fingers -= On_TouchStart2Fingers;
		
		EasyTouch.On_PinchIn -= On_PinchIn;
		EasyTouch.On_PinchOut -= On_PinchOut;
		EasyTouch.On_PinchEnd-= On_PinchEnd;
		
		EasyTouch.On_Cancel2Fingers -= On_Cancel2Fingers;
	}

	// Use this for initialization
	void Start () {
	
	}

	#region Events-Delegate

	//Captured the 2 fingers event
	void On_TouchStart2Fingers (Gesture gesture)
	{
		// From here on, two-finger touches detect pinches but not twists.
		EasyTouch.SetEnableTwist(false);
		EasyTouch.SetEnablePinch(true);
	}
	
	//Pinch In/Out events
	void On_PinchIn(Gesture gesture)
	{
		// Ignores repeated pinch-in events until On_PinchEnd clears the flag.
		if (pinching) return;
		Vector3 newPos = Camera.main.transform.position;
		Vector3 newEul = Camera.main.transform.eulerAngles;

		switch (pos)
		{
			case CamPosition.ONE:
				newPos = pos2;
				newEul = rot2;
				pos = CamPosition.TWO;
				break;
			case CamPosition.TWO:
				newPos = pos3;
				newEul = rot3;
				pos = CamPosition.THREE;
				break;
			case CamPosition.THREE:
				// At the last preset the target stays the current pose, so the tween below still
				// runs without moving the camera and the flag is still set.
				break;
		}

		var pp = new PositionTweenProperty(newPos, false, false);
		var ep = new EulerAnglesTweenProperty(newEul, false, false);
		
		var goTweenConfig = new GoTweenConfig();
		goTweenConfig.addTweenProperty(pp);
		goTweenConfig.addTweenProperty(ep);
		// Pinch in eases with CircIn, while pinch out uses CircOut.
		goTweenConfig.easeType = GoEaseType.CircIn;
		var goTween = new GoTween(Camera.main.transform, 0.5f, goTweenConfig);
		Go.addTween(goTween);

		Debug.Log(gesture.deltaPinch.ToString());

		pinching = true;
		
	}
	
	void On_PinchOut(Gesture gesture)
	{
		if (pinching) return;

		Vector3 newPos = Camera.main.transform.position;
		Vector3 newEul = Camera.main.transform.eulerAngles;
		
		// At ONE the same rule applies in reverse: the tween targets the current pose.
		switch (pos)
		{
			case CamPosition.ONE:
				break;
			case CamPosition.TWO:
				newPos = pos1;
				newEul = rot1;
				pos = CamPosition.ONE;
				break;
			case CamPosition.THREE:
				newPos = pos2;
				newEul = rot2;
				pos = CamPosition.TWO;
				break;
		}

		var pp = new PositionTweenProperty(newPos, false, false);
		var ep = new EulerAnglesTweenProperty(newEul, false, false);
		
		var goTweenConfig = new GoTweenConfig();
		goTweenConfig.addTweenProperty(pp);
		goTweenConfig.addTweenProperty(ep);
		goTweenConfig.easeType = GoEaseType.CircOut;

		var goTween = new GoTween(Camera.main.transform, 0.5f, goTweenConfig);
		Go.addTween(goTween);

		Debug.Log(gesture.deltaPinch.ToString());
        pinching = true;
        
	}

	//on Pinch End
	void On_PinchEnd(Gesture gesture)
	{
		pinching = false;
	}
	
	//Cancel 2 finger events
	void On_Cancel2Fingers(Gesture gesture)
	{
	}

	enum CamPosition
	{
		ONE,
		TWO,
		THREE
	}
	#endregion
}
