/*
 * Input objects always get the "OnHover" message because direct input is off; there is no gesture
 * hook.
 */
namespace RalveZa
{

    public class HoverInputState : AbstractInputState
    {

        public HoverInputState()
        {
        }

        protected override string FunctionName()
        {
            return "OnHover";
        }

        protected override bool InputHasSignal()
        {
            return false;
        }
    }
}
