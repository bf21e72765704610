/*
 * Enumerates timer units stored as a byte: Seconds 0, Minutes 1, Hours 2.
 */
namespace RalveZa
{
    public enum TimerFrequency : byte
    {
        Seconds,
        Minutes,
        Hours
    }
}
