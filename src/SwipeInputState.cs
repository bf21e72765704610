/*
 * Sends "OnSwipe" to objects without a GestureDetectable and turns off direct input. Objects with
 * one get gestureSwipeSignal with the detectable and the message's gesture.
 */
namespace RalveZa
{

    public class SwipeInputState : AbstractInputState
    {

        public SwipeInputState()
        {
        }

        protected override string FunctionName()
        {
            return "OnSwipe";
        }

        protected override bool InputHasSignal()
        {
            return false;
        }

        protected override void OnGesture(GestureDetectable gesture)
        {
            gesture.gestureSwipeSignal.Dispatch(gesture, data.gesture);
        }
    }
}
