/*
 * Input objects always get the "OnDragOver" message because direct input is off; there is no
 * gesture hook.
 */
namespace RalveZa
{

    public class DragOverInputState : AbstractInputState
    {

        public DragOverInputState()
        {
        }

        protected override string FunctionName()
        {
            return "OnDragOver";
        }

        protected override bool InputHasSignal()
        {
            return false;
        }
    }
}
