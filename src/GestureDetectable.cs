using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Marks a game object that takes touch gestures: the input service's gesture states dispatch
	/// these signals with this component and the EasyTouch gesture.
	/// </summary>
	public class GestureDetectable : MonoBehaviour
	{
		public readonly GestureDragStartedSignal gestureDragStartedSignal = new GestureDragStartedSignal();
		public readonly GestureDragSignal gestureDragSignal = new GestureDragSignal();
		public readonly GestureDragEndedSignal gestureDragEndedSignal = new GestureDragEndedSignal();
		public readonly GestureSwipeStartedSignal gestureSwipeStartedSignal = new GestureSwipeStartedSignal();
		public readonly GestureSwipeSignal gestureSwipeSignal = new GestureSwipeSignal();
		public readonly GestureSwipeEndedSignal gestureSwipeEndedSignal = new GestureSwipeEndedSignal();
		public readonly GesturePinchInSignal gesturePinchInSignal = new GesturePinchInSignal();
		public readonly GesturePinchOutSignal gesturePinchOutSignal = new GesturePinchOutSignal();
		public readonly GesturePinchEndSignal gesturePinchEndSignal = new GesturePinchEndSignal();
	}
}
