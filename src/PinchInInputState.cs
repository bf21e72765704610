/*
 * Sends "OnPinchIn" to objects without a GestureDetectable and turns off direct input. Objects
 * with one get gesturePinchInSignal with the detectable and the message's gesture.
 */
namespace RalveZa
{

    public class PinchInInputState : AbstractInputState
    {

        public PinchInInputState()
        {
        }

        protected override string FunctionName()
        {
            return "OnPinchIn";
        }

        protected override bool InputHasSignal()
        {
            return false;
        }

        protected override void OnGesture(GestureDetectable gesture)
        {
            gesture.gesturePinchInSignal.Dispatch(gesture, data.gesture);
        }
    }
}
