/*
 * Connects touch gestures to the match camera view. On registration it sizes the view to the
 * current map and swaps the touch library's camera list for the match camera alone. It then
 * subscribes to one-finger drag, two-finger drag and pinch events, and OnRemove restores the saved
 * list and unsubscribes the same handlers. One-finger drags are forwarded only for finger 0 with a
 * single touch, and start and move also wait until the blackboard reports no other drag.
 * Two-finger and pinch events pass through unfiltered. The view's PostInit waits for the match
 * scene init signal.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;

namespace RalveZa
{
public class MatchCameraMediator : ListenerMediator
{
	[Inject] public MatchCameraView view { get; set; }
	[Inject] public InitMatchSceneCompleteSignal initMatchSceneCompleteSignal { get; set; }
	[Inject] public ICurrentMatchService matchService { get; set; }
	[Inject] public IInputService inputService { get; set; }
	[Inject] public SelectedStateManagersBlackboard selectedStateManagersBlackboard { get; set; }
	
	private GestureDetectable gestureDetectable;
	private List<ECamera> prevEasyTouchCameras;

	public override void OnRegister()
	{
		gestureDetectable = GetComponent<GestureDetectable>();
		inputService.RegisterForGestures(gestureDetectable);

		MapModel map = matchService.currentMatch.map;
		view.Init(map.width, map.height);
		
		// The copy is taken before Clear so that OnRemove can put the previous camera list back.
		prevEasyTouchCameras = new List<ECamera>(EasyTouch.instance.touchCameras);
		EasyTouch.instance.touchCameras.Clear();
		EasyTouch.SetCamera(view.matchCamera, false);
		
		EasyTouch.On_DragStart += On_DragStart;
		EasyTouch.On_Drag += On_Drag;
		EasyTouch.On_DragEnd += On_DragEnd;
		EasyTouch.On_DragStart2Fingers += On_DragStart2Fingers;
		EasyTouch.On_Drag2Fingers += On_Drag2Fingers;
		EasyTouch.On_DragEnd2Fingers += On_DragEnd2Fingers;
		EasyTouch.On_Cancel2Fingers += On_Cancel2Fingers;
		EasyTouch.On_PinchIn += On_PinchIn;
		EasyTouch.On_PinchOut += On_PinchOut;
		EasyTouch.On_PinchEnd += On_PinchEnd;
		
		base.OnRegister();
	}

	public override void OnRemove()
	{
		inputService.DeregisterForGestures(gestureDetectable);
		
		EasyTouch.instance.touchCameras = prevEasyTouchCameras;
		
		EasyTouch.On_DragStart -= On_DragStart;
		EasyTouch.On_Drag -= On_Drag;
		EasyTouch.On_DragEnd -= On_DragEnd;
		EasyTouch.On_DragStart2Fingers -= On_DragStart2Fingers;
		EasyTouch.On_Drag2Fingers -= On_Drag2Fingers;
		EasyTouch.On_DragEnd2Fingers -= On_DragEnd2Fingers;
		EasyTouch.On_Cancel2Fingers -= On_Cancel2Fingers;
		EasyTouch.On_PinchIn -= On_PinchIn;
		EasyTouch.On_PinchOut -= On_PinchOut;
		EasyTouch.On_PinchEnd -= On_PinchEnd;
	}

	protected override void RegisterListeners()
	{
		RegisterListener(initMatchSceneCompleteSignal, OnCameraInit);
	}

	private void OnCameraInit(MatchModel match)
	{
		view.PostInit();
	}

	private void On_DragStart(Gesture gesture)
	{
		// Ignored while the blackboard reports another drag as active, so the camera does not pan
		// at the same time.
		if (selectedStateManagersBlackboard.dragCurrentlyActive) return;
		
		// Only accepting single finger to drag
		if (gesture.fingerIndex != 0 || gesture.touchCount != 1)
		{
			return;
		}
		
		view.OnDragStart(gesture.position, gesture.deltaPosition, gesture.touchCount);
	}
	
	private void On_Drag(Gesture gesture)
	{
		if (selectedStateManagersBlackboard.dragCurrentlyActive) return;
		
		// Only accepting single finger to drag
		if (gesture.fingerIndex != 0 || gesture.touchCount != 1)
		{
			return;
		}
		
		view.OnDrag(gesture.position, gesture.deltaPosition, gesture.touchCount);
	}
	
	/// <summary>
	/// End is not gated by the blackboard flag, so a drag already started on the view can still be
	/// ended.
	/// </summary>
	private void On_DragEnd(Gesture gesture)
	{
		// Only accepting single finger to drag
		if (gesture.fingerIndex != 0 || gesture.touchCount != 1)
		{
			return;
		}
		
		view.OnDragEnded(gesture.position, gesture.deltaPosition, gesture.touchCount);
	}
	
	/// <summary>
	/// No finger filter applies here; touchCount goes to the view unchanged.
	/// </summary>
	private void On_DragStart2Fingers(Gesture gesture)
	{
		view.OnDragStart(gesture.position, gesture.deltaPosition, gesture.touchCount);
	}
	private void On_Drag2Fingers(Gesture gesture)
	{
		view.OnDrag(gesture.position, gesture.deltaPosition, gesture.touchCount);
	}
	
	private void On_DragEnd2Fingers(Gesture gesture)
	{
		view.OnDragEnded(gesture.position, gesture.deltaPosition, gesture.touchCount);
	}

	/// <summary>
	/// A cancelled two-finger gesture is handled the same as a drag end.
	/// </summary>
	private void On_Cancel2Fingers(Gesture gesture)
	{
		view.OnDragEnded(gesture.position, gesture.deltaPosition, gesture.touchCount);
	}

	private void On_PinchIn(Gesture gesture)
	{	
		view.OnPinchIn(gesture.position, gesture.deltaPinch);
	}
	
	private void On_PinchOut(Gesture gesture)
	{
		view.OnPinchOut(gesture.position, gesture.deltaPinch);
	}
	
	private void On_PinchEnd(Gesture gesture)
	{
		view.OnPinchEnd(gesture.position, gesture.deltaPinch);
	}

	/// <summary>
	/// The Conditional attribute strips calls to this method from builds that lack UNITY_EDITOR.
	/// </summary>
	[Conditional("UNITY_EDITOR")]
	private void LogInput(string name, Gesture gesture)
	{
		Logger.Log(string.Format("MatchCam.{0}: f{1} [pos={2}, d={3}, pinch={4}, touches={5}]",
			name, Time.frameCount, gesture.position, gesture.deltaPosition, gesture.deltaPinch, gesture.touchCount),
			GameLoggerLevel.CAMERA);
	}
}
}
