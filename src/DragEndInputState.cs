/*
 * Sends "OnDragEnd" to objects without a GestureDetectable and turns off direct input. Objects
 * with one get gestureDragEndedSignal with the detectable and the message's gesture.
 */
namespace RalveZa
{

    public class DragEndInputState : AbstractInputState
    {

        public DragEndInputState()
        {
        }

        protected override string FunctionName()
        {
            return "OnDragEnd";
        }

        protected override bool InputHasSignal()
        {
            return false;
        }

        protected override void OnGesture(GestureDetectable gesture)
        {
            gesture.gestureDragEndedSignal.Dispatch(gesture, data.gesture);
        }
    }
}
