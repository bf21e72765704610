/*
 * Input objects always get the "OnDragOut" message because direct input is off; there is no
 * gesture hook.
 */
namespace RalveZa
{

    public class DragOutInputState : AbstractInputState
    {

        public DragOutInputState()
        {
        }

        protected override string FunctionName()
        {
            return "OnDragOut";
        }

        protected override bool InputHasSignal()
        {
            return false;
        }
    }
}
