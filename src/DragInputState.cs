/*
 * Names the message "OnDrag". Its input hook passes the message's delta2 to
 * InputDetectable.OnDrag, and its gesture hook dispatches gestureDragSignal with the detectable
 * and gesture.
 */
namespace RalveZa
{

    public class DragInputState : AbstractInputState
    {

        public DragInputState()
        {
        }

        protected override string FunctionName()
        {
            return "OnDrag";
        }

        protected override void OnInput(InputDetectable input)
        {
            input.OnDrag(data.delta2);
        }

        protected override void OnGesture(GestureDetectable gesture)
        {
            gesture.gestureDragSignal.Dispatch(gesture, data.gesture);
        }
    }
}
