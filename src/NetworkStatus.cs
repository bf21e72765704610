/*
 * Enumerates network connection states, with Online as the default value 0.
 */
namespace RalveZa
{
    public enum NetworkStatus
    {
        Online,
        Slow,
        Offline,
        Retrying
    }
}
