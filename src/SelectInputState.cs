/*
 * Names the message "OnSelect"; its direct-input hook passes the message's state flag to
 * InputDetectable.OnSelect.
 */
namespace RalveZa
{

    public class SelectInputState : AbstractInputState
    {

        public SelectInputState()
        {
        }

        protected override string FunctionName()
        {
            return "OnSelect";
        }

        protected override void OnInput(InputDetectable input)
        {
            input.OnSelect(data.state);
        }
    }
}
