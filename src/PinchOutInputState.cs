/*
 * Sends "OnPinchOut" to objects without a GestureDetectable and turns off direct input. Objects
 * with one get gesturePinchOutSignal with the detectable and the message's gesture.
 */
namespace RalveZa
{

    public class PinchOutInputState : AbstractInputState
    {

        public PinchOutInputState()
        {
        }

        protected override string FunctionName()
        {
            return "OnPinchOut";
        }

        protected override bool InputHasSignal()
        {
            return false;
        }

        protected override void OnGesture(GestureDetectable gesture)
        {
            gesture.gesturePinchOutSignal.Dispatch(gesture, data.gesture);
        }
    }
}
