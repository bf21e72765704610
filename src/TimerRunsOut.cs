/*
 * Declares a parameterless void callback signature for a timer running out.
 */
namespace RalveZa
{
    public delegate void TimerRunsOut();
}
