/*
 * Sends "OnDragStart" to objects without a GestureDetectable and turns off direct input. Objects
 * with one get gestureDragStartedSignal with the detectable and the message's gesture.
 */
namespace RalveZa
{

    public class DragStartInputState : AbstractInputState
    {

        public DragStartInputState()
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
            gesture.gestureDragStartedSignal.Dispatch(gesture, data.gesture);
        }
    }
}
