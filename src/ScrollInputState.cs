/*
 * Input objects always get the "OnScroll" message because direct input is off; there is no gesture
 * hook.
 */
using UnityEngine;

namespace RalveZa
{
    public class ScrollInputState : AbstractInputState
    {

        public ScrollInputState()
        {
        }

        protected override string FunctionName()
        {
            return "OnScroll";
        }

        protected override bool InputHasSignal()
        {
            return false;
        }
    }
}
