/*
 * Sends the message named "OnDragStart", the same name the drag-start state uses, to objects
 * without a GestureDetectable. Objects with one get gestureSwipeStartedSignal with the detectable
 * and gesture.
 */
namespace RalveZa
{

    public class SwipeStartInputState : AbstractInputState
    {

        public SwipeStartInputState()
        {
        }

        protected override string FunctionName()
        {
            return "OnDragStart";
        }

        protected override bool InputHasSignal()
        {
            return false;
        }

        protected override void OnGesture(GestureDetectable gesture)
        {
            gesture.gestureSwipeStartedSignal.Dispatch(gesture, data.gesture);
        }
    }
}
