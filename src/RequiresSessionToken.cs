/*
 * Enumerates session token requirements; BlockAndRetryIfNotAvailable is an alias of Always, and
 * both equal 0.
 */
namespace RalveZa
{
    public enum RequiresSessionToken
    {
        Always,
        Never,
        WhenAvailable,
        EmptySession,
        BlockAndRetryIfNotAvailable = Always
    }
}
