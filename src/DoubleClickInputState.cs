/*
 * Names the message "OnDoubleClick" for the base state and calls InputDetectable.OnDoubleClick as
 * its direct-input hook.
 */
namespace RalveZa
{

    public class DoubleClickInputState : AbstractInputState
    {

        public DoubleClickInputState()
        {
        }

        protected override string FunctionName()
        {
            return "OnDoubleClick";
        }

        protected override void OnInput(InputDetectable input)
        {
            input.OnDoubleClick();
        }
    }
}
