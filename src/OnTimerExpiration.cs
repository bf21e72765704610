/*
 * Declares a parameterless void callback signature for timer expiration.
 */
namespace RalveZa
{
    public delegate void OnTimerExpiration();
}
