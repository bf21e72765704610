/*
 * Names the message "OnClick" for the base state and calls InputDetectable.OnClick as its
 * direct-input hook.
 */
namespace RalveZa
{

    public class ClickInputState : AbstractInputState
    {

        public ClickInputState()
        {
        }

        protected override string FunctionName()
        {
            return "OnClick";
        }

        protected override void OnInput(InputDetectable input)
        {
            input.OnClick();
        }
    }
}
