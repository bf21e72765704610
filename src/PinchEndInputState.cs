/*
 * Sends "OnPinchEnd" to objects without a GestureDetectable and turns off direct input. Objects
 * with one get gesturePinchEndSignal with the detectable and the message's gesture.
 */
namespace RalveZa
{

    public class PinchEndInputState : AbstractInputState
    {

        public PinchEndInputState()
        {
        }

        protected override string FunctionName()
        {
            return "OnPinchEnd";
        }

        protected override bool InputHasSignal()
        {
            return false;
        }

        protected override void OnGesture(GestureDetectable gesture)
        {
            gesture.gesturePinchEndSignal.Dispatch(gesture, data.gesture);
        }
    }
}
