/*
 * Enumerates display states for network progress UI, with Hidden as the default value 0.
 */
namespace RalveZa
{
    public enum NetworkProgressUIState
    {
        Hidden,
        Initiated,
        Processing,
        TimedOut,
        Failed,
        Disconnected
    }
}
