/*
 * Sends "OnSwipeEnd" to objects without a GestureDetectable and turns off direct input. Objects
 * with one get gestureSwipeEndedSignal with the detectable and the message's gesture.
 */
namespace RalveZa
{

    public class SwipeEndInputState : AbstractInputState
    {

        public SwipeEndInputState()
        {
        }

        protected override string FunctionName()
        {
            return "OnSwipeEnd";
        }

        protected override bool InputHasSignal()
        {
            return false;
        }

        protected override void OnGesture(GestureDetectable gesture)
        {
            gesture.gestureSwipeEndedSignal.Dispatch(gesture, data.gesture);
        }
    }
}
