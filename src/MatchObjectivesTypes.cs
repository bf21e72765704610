/*
 * Enumerates how objective progress is measured and the states an objective can be in.
 */
namespace RalveZa
{
    public enum ObjectiveProgressType
    {
        TrueFalse,
        Counter,
        Countdown
    }

    public enum ObjectiveState
    {
        Incomplete,
        Complete,
        Failed
    }
}
