/*
 * Names the message "OnPress"; its direct-input hook passes the message's state flag to
 * InputDetectable.OnPress.
 */
namespace RalveZa
{

    public class PressInputState : AbstractInputState
    {

        public PressInputState()
        {
        }

        protected override string FunctionName()
        {
            return "OnPress";
        }

        protected override void OnInput(InputDetectable input)
        {

            input.OnPress(data.state);
        }
    }
}
